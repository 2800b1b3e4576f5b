using UnityEngine;

/// <summary>
/// Remembers the last numbered floor tile touched and applies its effect on each Fire1 press.
/// </summary>
public class tile : MonoBehaviour
{

    public modificatorManager mod;
    bool onTile;
    int lastTile;


    private void Update()
    {
        if (Input.GetButtonDown("Fire1") && onTile)
        {
            mod.addSomething(lastTile);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // The tile's name must parse as an integer or int.Parse throws; tiles named 0 are ignored.
        if (collision.gameObject.tag=="tile" && int.Parse(collision.gameObject.name)!=0)
        {
            onTile= true;
            lastTile = int.Parse(collision.gameObject.name);

        }
    }
    public void OnTriggerExit2D(Collider2D other)
    {
        // Only leaving a tile ends it; the player's own attacks come and go over the tiles.
        if (other.gameObject.tag=="tile")
            onTile= false;

      
    }

}
