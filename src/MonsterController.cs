using UnityEngine;

// This script is to be applied to a monster behaviour
public class MonsterController : MonoBehaviour
{
    /// <summary>
    /// These fields come from the inspector; Start does not overwrite them.
    /// </summary>
    public float speed;
    public int cooldown;
    public int maxHP;
    public int strength;
    public int attackSpeed;

    private Rigidbody2D rb2d;
    private Characteristics stats;
    private GameObject player;
    private int currentCooldown;

    // Variables de mouvement
    private int orientation;
    // Initialisation de la vie
    private int HP;

    // Start is called before the first frame update
    void Start()
    {
        // Initialisation RigidBody2D
        rb2d = GetComponent<Rigidbody2D>();
        stats = GetComponent<Characteristics>();

        player = null;

        // Init values
        HP = maxHP;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // 1 - Se déplacer dans une direction selon le joueur
        // 2 - Shooter des projectiles à un cooldown

        // Se déplacer
        Move();
        // Skips the rest until Move has found the player, which takes one tick.
        if (player == null)
            return;

        // Calcul distance du player
        Vector2 direction = new Vector2(player.transform.position.x - gameObject.transform.position.x, player.transform.position.y - gameObject.transform.position.y);

        // Retirer 1 au cooldown
        if (currentCooldown > 0)
        {
            // Returning here delays range checks until the cooldown reaches zero.
            currentCooldown--;
            // Ne pas tirer tant que le cooldown n'est pas à 0
            return;
        }

        // Si le player est assez proche, tirer
        if (direction.SqrMagnitude() < 3)
            Attack();
    }

    void Move()
    {
        // Recherche du player
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            return;
        }

        // Facility to calc the distance remaining
        Vector2 movement = new Vector2(player.transform.position.x - gameObject.transform.position.x, player.transform.position.y - gameObject.transform.position.y);

        // If the distance is really small, stop
        if (movement.SqrMagnitude() < 1)
            return;

        movement.Normalize();
        changeOrientation(movement);

        // Move to the player
        rb2d.AddForce(movement * (speed + stats.Speed / 4) * 10);
    }

    // Use values, not vectors
    void changeOrientation(Vector2 movement)
    {

        // Check wether x or y is the highest
        if (Mathf.Abs(movement.x) > Mathf.Abs(movement.y))
        {
            orientation = movement.x > 0 ? 1 : 3;
        }
        else
        {
            orientation = movement.y > 0 ? 2 : 0;
        }
    }

    // Used to tell the player and itself that the player attacked
    void Attack()
    {
        // Load attack prefab
        GameObject attack = (GameObject)Resources.Load("Prefabs/P_MonsterAttack", typeof(GameObject));

        // Get the monster position
        Vector3 spawnPos = gameObject.transform.position;

        // Calc preffered positioning
        switch (orientation)
        {
            // It spawns 1 unit away, compared with 1.5 in the other controllers.
            case 0: spawnPos.y--; break;
            case 1: spawnPos.x++; break;
            case 2: spawnPos.y++; break;
            case 3: spawnPos.x--; break;
        }

        // Instanciate the prefab
        GameObject spawnedAttack = Instantiate(attack, spawnPos, gameObject.transform.rotation);
        // Damage is 1 plus the mob's Strength level; if that is negative, SetDamage ignores it.
        spawnedAttack.GetComponent<GeneralAttack>().SetDamage(1 + stats.Strength);

        // The inspector value is used directly, not GetCooldownValue.
        currentCooldown = cooldown;
    }

    // Check the collisions with objects
    void OnTriggerEnter2D(Collider2D other)
    {
        // Verify that the monster is alive and if the collider is an attack
        if (HP > 0 && other.tag.Equals("PlayerAttack"))
        {
            // Reduce HP, debug log it
            HP -= other.gameObject.GetComponent<GeneralAttack>().GetDamage();
            Debug.Log(gameObject.name + " -> HP: " + HP + "/" + maxHP);

            // If it's dead
            if (HP <= 0)
            {
                // Call parent to alert death
                GameObject.FindGameObjectWithTag("RoomManager").GetComponent<RoomManager>().EnemyDied();

                // Destroy the gameobject (auto destroy script is done in it)
                Destroy(gameObject);
                Destroy(this);
            }
        }
    }
}
