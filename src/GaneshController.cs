using UnityEngine;

/// <summary>
/// Monster that chases the player, and after a 30-tick wind-up spawns an attack in its facing
/// direction.
/// </summary>
public class GaneshController : MonoBehaviour
{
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
    /// <summary>
    /// phase is never changed, so the logic always takes the phase 0 path.
    /// </summary>
    private int phase;
    private int attackWindUp;

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        stats = GetComponent<Characteristics>();

        player = null;

        // These overwrite the values in the inspector and the values set by updatemob, because
        // Start runs after RoomManager's call on the same frame.
        speed = 1f;
        maxHP = 5;
        HP = maxHP;

        phase = 0;
        attackWindUp = 0;
    }

    /// <summary>
    /// Counts in FixedUpdate ticks: level -4 gives 240 and level 4 gives 60. Any value outside
    /// -4..4 falls back to 120.
    /// </summary>
    public int GetCooldownValue(int attacksLevel)
    {
        int bonus = 0;
        switch (attacksLevel)
        {
            case -4: bonus = 120; break;
            case -3: bonus = 90; break;
            case -2: bonus = 60; break;
            case -1: bonus = 30; break;
            case 0: bonus = 0; break;
            case 1: bonus = -15; break;
            case 2: bonus = -30; break;
            case 3: bonus = -45; break;
            case 4: bonus = -60; break;
        }

        return 120 + bonus;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // 1 - Se déplacer dans une direction selon le joueur
        // 2 - Shooter des projectiles à un cooldown

        if (phase == 0)
        {
            // Retirer 1 au cooldown
            if (currentCooldown > 0)
            {
                currentCooldown--;
            }

            // Phase pas d'attaque
            if (attackWindUp <= 0)
            {
                Move();
                if (player == null)
                    return;
                Vector2 direction = new Vector2(player.transform.position.x - gameObject.transform.position.x, player.transform.position.y - gameObject.transform.position.y);

                // The squared distance below 7 means a range of about 2.65 units.
                if (currentCooldown <= 0 && direction.SqrMagnitude() < 7)
                {
                    // Attaque dans 0.5s
                    attackWindUp = 30;
                }
            }
            // Phase lag avant attaque
            else
            {
                attackWindUp--;

                if (attackWindUp <= 0)
                {
                    // The cooldown is set inside Attack, so no new wind-up starts until it runs
                    // out.
                    Attack();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The first call only looks up the player, so there is no movement on that tick.
    /// </summary>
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
        rb2d.AddForce(movement * (5 + stats.Speed) * 5);
    }

    // Use values, not vectors
    void changeOrientation(Vector2 movement)
    {

        // Check wether x or y is the highest
        if (Mathf.Abs(movement.x) > Mathf.Abs(movement.y))
        {
            // Orientation codes: 0 down, 1 right, 2 up, 3 left. On a diagonal tie, the vertical
            // direction wins.
            orientation = movement.x > 0 ? 1 : 3;
        }
        else
        {
            orientation = movement.y > 0 ? 2 : 0;
        }
    }

    void Attack()
    {
        GameObject attack = (GameObject)Resources.Load("Prefabs/P_MonsterAttack", typeof(GameObject));
        Vector3 spawnPos = gameObject.transform.position;

        float attackDistance = 1.5f;

        switch (orientation)
        {
            case 0: spawnPos.y -= attackDistance; break;
            case 1: spawnPos.x += attackDistance; break;
            case 2: spawnPos.y += attackDistance; break;
            case 3: spawnPos.x -= attackDistance; break;
        }

        GameObject spawnedAttack = Instantiate(attack, spawnPos, gameObject.transform.rotation);
        // Base damage is 8 plus the mob's Strength level.
        spawnedAttack.GetComponent<GeneralAttack>().SetDamage(8 + stats.Strength);
        // 500 ticks, which replaces GeneralAttack's default of 60.
        spawnedAttack.GetComponent<GeneralAttack>().SetLifeTime(500);

        currentCooldown = GetCooldownValue(stats.Attacks);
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
