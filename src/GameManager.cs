using UnityEngine;

/// <summary>
/// Tracks which room is shown; index 0 is the home area, and index n loads roomPrefabs[n - 1].
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameObject[] roomPrefabs;
    public GameObject homeSpawn;
    private int currentRoom;
    private int wantedRoom;

    private GameObject player;
    private GameObject roomObject;

    // Start is called before the first frame update
    void Start()
    {
        currentRoom = 0;
        wantedRoom = 0;

        roomObject = null;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Change the room once the values are differents
        if (currentRoom != wantedRoom)
        {
            // Room changes are deferred to Update, so several requests in one frame collapse into
            // one change.
            changeRoom();
        }
    }

    private void changeRoom()
    {
        // Set first so repeated Update calls do not rerun the change.
        currentRoom = wantedRoom;

        // If there's already an instance of a room, destroy it
        if (roomObject)
            Destroy(roomObject);

        if (currentRoom==0)
        {

            Vector3 cameraPosition = homeSpawn.transform.position;
            // Keeps the camera's own z so it does not move onto the sprite plane.
            cameraPosition.z=GameObject.FindGameObjectWithTag("MainCamera").transform.position.z;
            GameObject.FindGameObjectWithTag("MainCamera").transform.position = cameraPosition;

            player.transform.position = homeSpawn.transform.position;

            return;

        }
        // If we're NOT at home, set the hp back to max and spawn the corresponding room
        if (currentRoom != 0)
            player.GetComponent<PlayerController>().ResetHP();
        // Room IDs start at 1 for prefabs, so the valid range is 1 to roomPrefabs.Length.
        roomObject = Instantiate(roomPrefabs[currentRoom - 1]);
        roomObject.GetComponent<RoomManager>().SetPlayerToSpawn();

    }
    public void GoBackHome()
    {
        wantedRoom = 0;
    }

    public void InitiateNextRoom()
    {
        // Caps wantedRoom at roomPrefabs.Length, keeping the index in range.
        if (wantedRoom < roomPrefabs.Length)
            wantedRoom++;
    }

    public int GetRoomID() {return currentRoom;}
}
