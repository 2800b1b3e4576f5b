/*
 * Pans the camera toward nextRoom while activated is set, and clears the flag once the camera
 * arrives. When interractable is set, the player entering the trigger starts the pan and asks the
 * GameManager to advance to the next room.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    public bool activated;
    public Camera main;
    public Transform nextRoom;
    public bool interractable;


    public void Update()
    {
        float speedCamera = 0.2f;
        if(activated)
        {


            Vector3 cameraTarget = nextRoom.position;
            cameraTarget.z = main.transform.position.z;
            // MoveTowards moves at most 0.2 units per Update call and never overshoots, so at 60
            // frames per second the pan covers 12 units a second.
            main.transform.position = Vector3.MoveTowards(main.transform.position,cameraTarget,speedCamera );
            if (main.transform.position == cameraTarget)
            {
                activated = false;
            }


        }
        if (Vector3.Distance(main.transform.position, nextRoom.position) < 0.001f)
        {
            activated = false;
        }
    }


    public void triggerActivated()
    {
        // Flips rather than sets, so a call made during a pan stops it.
        activated=!activated;
    }
    private void animateCamera()
    {
        if( main!=null)
            // Move the camera slowly
            activated = true;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(interractable && collision.gameObject.tag=="Player")
        {
                    // Animate
        animateCamera();

        // Call game manager
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().InitiateNextRoom();
        }
    }


    public void toggleInterractable()
    {
        // Despite the name, this only ever sets the flag to true; nothing sets it back to false.
        this.interractable = true;
    }

}
