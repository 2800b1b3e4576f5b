// Stand-in for the Unity engine: the host's side. It holds the scene and the prefab assets, runs
// the frame loop (messages, physics, triggers, destruction) and takes the input for each frame.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // One fixed step, as CharacteristicsManager pins 60 frames per second.
        public const float DeltaTime = 1f / 60;

        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<Object> doomed = new List<Object>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static int frameCount { get; private set; }

        // The active objects of the scene.
        public static IEnumerable<GameObject> Objects => scene.Where(o => o.activeInHierarchy);

        // Empties the scene and the assets, for a new game.
        public static void Clear()
        {
            scene.Clear();
            started.Clear();
            doomed.Clear();
            touching.Clear();
            Resources.assets.Clear();
            frameCount = 0;
        }

        // A prefab asset, or a child of one: outside the scene until instantiated.
        public static GameObject Prefab(string name, Transform parent = null) => new GameObject(name, parent);

        public static void Register(string path, GameObject prefab) => Resources.assets[path] = prefab;

        // One frame with the axes held and the button pressed, and its physics steps: one at 60
        // frames per second, none or more when frames come faster or slower.
        public static void Frame(float horizontal = 0, float vertical = 0, string pressed = null, int steps = 1)
        {
            Input.axes["Horizontal"] = horizontal;
            Input.axes["Vertical"] = vertical;
            Input.pressed = pressed;

            for (int i = 0; i < steps; i++)
            {
                Run("FixedUpdate");
                Physics();
            }
            Run("Update");

            foreach (Object obj in doomed)
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.parent?.children.Remove(gameObject.transform);
                    Remove(gameObject);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
            doomed.Clear();
            Input.pressed = null;
            frameCount++;
        }

        internal static void Join(GameObject gameObject)
        {
            gameObject.inScene = true;
            scene.Add(gameObject);
        }

        internal static void Destroy(Object obj) => doomed.Add(obj);

        // Calls a message by name, private ones too, where the component has it.
        internal static void Send(Component component, string message, params object[] args) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);

        // Copies the hierarchy with its components' fields; references inside it point at the copies.
        internal static GameObject Copy(GameObject original, Transform parent, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            foreach (Component component in map.Values.OfType<Component>())
                Remap(component, map);

            copy.name += "(Clone)";
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            copy.transform.position = position;

            foreach (GameObject gameObject in map.Values.OfType<GameObject>())
                Join(gameObject);
            foreach (Component component in map.Values.OfType<Component>().ToList())
                Send(component, "Awake");
            return copy;
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.Clone();
            map[original] = copy;
            copy.components = original.components.Select(c => (Component)(map[c] = c.Clone())).ToList();
            copy.transform = (Transform)map[original.transform];
            copy.transform.children = original.transform.children.Select(t => Clone(t.gameObject, map).transform).ToList();
            return copy;
        }

        private static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (System.Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                        field.SetValue(component, mapped);
                    else if (value is Object[] array)
                    {
                        var copied = (Object[])array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if (copied[i] != null && map.TryGetValue(copied[i], out mapped))
                                copied[i] = mapped;
                        field.SetValue(component, copied);
                    }
                }
            }
        }

        private static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.inScene = false;
            scene.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
                Remove(child.gameObject);
        }

        private static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Start goes once to each behaviour before its first FixedUpdate or Update.
        private static void Run(string message)
        {
            for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(started.Add).ToList()).Count > 0;)
                foreach (MonoBehaviour behaviour in fresh)
                    Send(behaviour, "Start");
            foreach (MonoBehaviour behaviour in Behaviours())
                Send(behaviour, message);
        }

        // Moves the bodies, then tells both sides of each trigger pair, where one side has a body,
        // when their boxes stop or begin overlapping, in that order.
        private static void Physics()
        {
            foreach (GameObject gameObject in Objects.ToList())
                gameObject.GetComponent<Rigidbody2D>()?.Step(DeltaTime);

            List<Collider2D> colliders = Objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].GetComponent<Rigidbody2D>() != null || colliders[j].GetComponent<Rigidbody2D>() != null)
                        && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));

            foreach ((Collider2D a, Collider2D b) in touching.Except(now).ToList())
                Touch(a, b, "OnTriggerExit2D");
            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList())
                Touch(a, b, "OnTriggerEnter2D");
            touching = now;
        }

        private static void Touch(Collider2D a, Collider2D b, string message)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
                if (self.gameObject.inScene)
                    foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(behaviour, message, other);
        }
    }
}
