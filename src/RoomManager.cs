using UnityEngine;

/// <summary>
/// Spawns the room's monsters, counts them, and unlocks the gate when the count reaches zero.
/// </summary>
public class RoomManager : MonoBehaviour
{

    public GameObject[] spawnPoints;
    public GameObject monsterPrefab;
    public string artifactPrefab;


    private CharacteristicsManager manager;

    // Variables de la salle
    private int roomID;
    private int nbAliveMonsters;
    private GameObject gate;
    private GameObject playerSpawn;

    // Recuperer l'id de la salle & le spawn du joueur
    void Awake()
    {
        // Runs in Awake, during Instantiate, after GameManager has already set currentRoom.
        roomID = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().GetRoomID();

        // Find player spawn in this room
        GameObject[] playerSpawns = GameObject.FindGameObjectsWithTag("Spawn");

        foreach (GameObject spawn in playerSpawns)
        {
            // If several spawns match, the last one wins. If none match, playerSpawn stays null
            // and SetPlayerToSpawn throws.
            if (spawn.name.Equals("Spawn_" + roomID))
            {
                playerSpawn = spawn;
            }
        }

        // Find gate in this room
        gate = null;
        GameObject[] allGates = GameObject.FindGameObjectsWithTag("Gate");

        foreach (GameObject gt in allGates)
        {
            if (gt.name.Equals("Gate_" + roomID))
            {
                gate = gt;
            }
        }
    }

    // Spawn les monstres
    void Start()
    {
        // Requires CharacteristicsManager to be on the main camera.
        manager = Camera.main.GetComponent<CharacteristicsManager>();
        foreach (GameObject spawnPoint in spawnPoints)
        {
            // Spawn monster at it's gameobject coords (does NOT use z)
            GameObject spawned = Instantiate(monsterPrefab, spawnPoint.transform);

            // Add a monster manager to the monster
            spawned.AddComponent<GaneshController>();
            // GaneshController.Start runs later and resets speed and maxHP, so only strength and
            // attackSpeed from this call survive.
            manager.updatemob(spawned.GetComponent<GaneshController>());

            // Increment the alive monsters count
            nbAliveMonsters++;
        }

        // A room with no spawn points opens its gate straight away.
        if (nbAliveMonsters == 0 && gate != null)
        {
            gate.GetComponent<Gate>().toggleInterractable();
        }
    }

    // Appelé par le monstre quand il meurt
    public void EnemyDied()
    {
        nbAliveMonsters--;

        // <= also covers duplicate death reports, but each extra one toggles the gate again and
        // grants the artifact again.
        if (nbAliveMonsters <= 0)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<PlayerController>().AddArtifact(artifactPrefab);


            // Unlock the gate
            if (gate != null)
                gate.GetComponent<Gate>().toggleInterractable();

        }
    }

    // Appelé par le GameMaster à l'initiation de la scene
    public void SetPlayerToSpawn()
    {
        // Called right after Instantiate, once Awake has set playerSpawn.
        GameObject.FindGameObjectWithTag("Player").transform.position = playerSpawn.transform.position;
    }
}
