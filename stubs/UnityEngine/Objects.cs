// Stand-in for the Unity engine: the objects, components and assets that the scripts in src/ use,
// with only the members they call. The host's side (scene, frames, physics) is in Host.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static GameObject Instantiate(GameObject original) =>
            Host.Copy(original, null, original.transform.position);

        // The original's position is taken relative to the parent.
        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Host.Copy(original, parent, Vector3.Shift(original.transform.position, default, parent.position));

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Host.Copy(original, null, position);
            copy.transform.rotation = rotation;
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Host.Destroy(obj);

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene;

        public GameObject(string name) : this(name, null) => Host.Join(this);

        // An object outside the scene: a prefab asset, or a child of one.
        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            transform = new Transform { gameObject = this, parent = parent };
            components.Add(transform);
            parent?.children.Add(transform);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag here; Unity also sends OnEnable or OnDisable to the object's scripts
        /// when this changes activation.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // This stub sends Awake whenever the object is in the scene, even while the object is
            // inactive; Unity waits until the object is active.
            if (inScene)
                Host.Send(component, "Awake");
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        private Vector3 _position;
        public Quaternion rotation;
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        // World position; children move with it.
        public Vector3 position
        {
            get => _position;
            set
            {
                foreach (Transform child in children)
                    child.position = Vector3.Shift(child.position, _position, value);
                _position = value;
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Rigidbody2D : Component
    {
        public float drag;
        private Vector2 velocity;
        private Vector2 force;

        public void AddForce(Vector2 added)
        {
            force.x += added.x;
            force.y += added.y;
        }

        // Mass 1: this step's forces become velocity, drag slows it, and the transform moves.
        internal void Step(float dt)
        {
            // No gravity acts on bodies here, unlike Unity, where a new Rigidbody2D falls under
            // the default gravity scale of 1.
            velocity.x = (velocity.x + force.x * dt) / (1 + drag * dt);
            velocity.y = (velocity.y + force.y * dt) / (1 + drag * dt);
            force = default;
            transform.position = Vector3.Shift(transform.position, default, new Vector3(velocity.x * dt, velocity.y * dt, 0));
        }
    }

    // A trigger box around its transform.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// In this stub every collider acts as a trigger and never blocks movement; in Unity a
        /// collider is solid unless isTrigger is set.
        /// </summary>
        internal bool Overlaps(Collider2D other) =>
            Mathf.Abs(transform.position.x - other.transform.position.x) * 2 < size.x + other.size.x
            && Mathf.Abs(transform.position.y - other.transform.position.y) * 2 < size.y + other.size.y;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Sprite : Object { }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}
