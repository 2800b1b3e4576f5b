using System.Linq;
using UnityEngine;

/// <summary>
/// Builds in code the scene and prefabs that the editor would hold, setting the fields the
/// scripts read: home with the title screen, the stat tiles and Gate_0, then rooms 1 and 2 to the
/// right, each 20 units on. Art is blank named sprites.
/// </summary>
public class GameScene
{
    // The player's drag; monsters have twice as much, so they are slower and do not overshoot.
    public const float Drag = 5;

    public readonly GameObject Player;
    public readonly GameObject Title;
    public readonly CharacteristicsManager Stats;
    public readonly GameManager Manager;

    public GameScene()
    {
        Host.Clear();
        Sprite[] levels = Enumerable.Range(-4, 9).Select(level => new Sprite { name = "level" + level }).ToArray();

        GameObject camera = Place(new GameObject("Main Camera"), 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Stats = camera.AddComponent<CharacteristicsManager>();

        // The monster prefab, which RoomManager gives a GaneshController.
        GameObject monster = Body(Host.Prefab("Ganesh"), 2 * Drag);

        Player = Body(Place(new GameObject("Player"), 0, 0, "Player"), Drag);
        PlayerController pc = Player.AddComponent<PlayerController>();
        pc.maxHP = 16;
        pc.strength = 16;
        modificatorManager modificators = new GameObject("Modificators").AddComponent<modificatorManager>();
        modificators.cha = Stats;
        Player.AddComponent<tile>().mod = modificators;

        Stats.player = Player.GetComponent<Characteristics>();
        Stats.mobs = new[] { monster.GetComponent<Characteristics>() };
        Stats.pc = pc;
        Stats.spr = levels;
        Stats.sprre = new[] { "Speed", "Strength", "Attacks", "Health" }
            .Select(stat => Sprite(new GameObject(stat), levels[4])).ToArray();

        Title = new GameObject("Title");
        titleScreen title = Title.AddComponent<titleScreen>();
        title.spr = Enumerable.Range(0, 4).Select(page => new Sprite { name = "title" + page }).ToArray();
        title.b = Sprite(Title, title.spr[0]);

        GameObject homeSpawn = Place(new GameObject("HomeSpawn"), 0, 0);
        for (int i = 0; i <= 8; i++)
            Place(new GameObject(i.ToString()), 2 * i - 8, -3, "tile").AddComponent<Collider2D>();

        // Rooms 1 and 2: the centres the camera scrolls to, the player's spawns, and Gate_1.
        Transform[] centres = { Place(new GameObject("Centre_1"), 20, 0).transform, Place(new GameObject("Centre_2"), 40, 0).transform };
        Place(new GameObject("Spawn_1"), 16, 0, "Spawn");
        Place(new GameObject("Spawn_2"), 36, 0, "Spawn");
        Gate(Place(new GameObject("Gate_0"), 6, 0, "Gate"), camera, centres[0]).interractable = true;
        Gate(Place(new GameObject("Gate_1"), 26, 0, "Gate"), camera, centres[1]);

        GameObject room2 = Room(2, monster, 44, 2);
        GameObject handPlaced = Body(Place(Host.Prefab("Monster", room2.transform), 44, -2), 2 * Drag);
        MonsterController controller = handPlaced.AddComponent<MonsterController>();
        controller.speed = 2;
        controller.cooldown = 90;
        controller.maxHP = 3;

        Manager = Place(new GameObject("GameManager"), 0, 0, "GameManager").AddComponent<GameManager>();
        Manager.roomPrefabs = new[] { Room(1, monster, 23, 0), room2 };
        Manager.homeSpawn = homeSpawn;

        Attack("P_PlayerAttack", "PlayerAttack");
        Attack("P_MonsterAttack", "MonsterAttack");
    }

    private static GameObject Place(GameObject gameObject, float x, float y, string tag = "Untagged")
    {
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.tag = tag;
        return gameObject;
    }

    private static SpriteRenderer Sprite(GameObject gameObject, Sprite sprite)
    {
        SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    // What the player and the monsters share: levels, a body, a trigger box and a sprite.
    private static GameObject Body(GameObject gameObject, float drag)
    {
        gameObject.AddComponent<Characteristics>();
        gameObject.AddComponent<Rigidbody2D>().drag = drag;
        gameObject.AddComponent<Collider2D>();
        Sprite(gameObject, new Sprite { name = gameObject.name });
        return gameObject;
    }

    private static Gate Gate(GameObject gameObject, GameObject camera, Transform nextRoom)
    {
        gameObject.AddComponent<Collider2D>();
        Gate gate = gameObject.AddComponent<Gate>();
        gate.main = camera.GetComponent<Camera>();
        gate.nextRoom = nextRoom;
        return gate;
    }

    // A room prefab centred 20 units per room to the right, with one monster spawn point.
    private static GameObject Room(int id, GameObject monster, float spawnX, float spawnY)
    {
        GameObject room = Place(Host.Prefab("Room_" + id), 20 * id, 0, "RoomManager");
        RoomManager manager = room.AddComponent<RoomManager>();
        manager.spawnPoints = new[] { Place(Host.Prefab("MonsterSpawn", room.transform), spawnX, spawnY) };
        manager.monsterPrefab = monster;
        manager.artifactPrefab = "Artifact_" + id;
        return room;
    }

    private static void Attack(string name, string tag)
    {
        GameObject attack = Place(Host.Prefab(name), 0, 0, tag);
        attack.AddComponent<Collider2D>();
        attack.AddComponent<GeneralAttack>();
        Host.Register("Prefabs/" + name, attack);
    }
}
