using UnityEngine;

/// <summary>
/// Reads input, moves the player, spawns attacks and takes hits from monster attacks.
/// </summary>
public class PlayerController : MonoBehaviour
{

    public float speed;
    public int cooldown;
    public int maxHP;
    public int strength;
    private Rigidbody2D rb2d;
    private Characteristics stats;
    private int currentCooldown;
    // Fire1 as seen in Update, where no press is missed, for the next physics step
    private bool firePressed;

    // Variable de points de vie du joueur
    private int HP;

    // Variables de mouvement
    private int orientation;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        stats = GetComponent<Characteristics>();

        HP = maxHP;
    }

    /// <summary>
    /// Duplicates the monster table: level -4 gives 240 ticks and level 4 gives 60.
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

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
            firePressed = true;
    }

    /// <summary>
    /// Attacks on the step after the Fire1 press that Update saw; a press during the cooldown is
    /// dropped.
    /// </summary>
    void FixedUpdate()
    {
        MovePlayer();

        // Subtract from the cooldown
        if (currentCooldown > 0)
        {
            currentCooldown--;
        }
        else
        {
            // Attack if the cooldown is over
            // using Fire1 & Fire2 because of controller indentation
            if (firePressed)
                Attack();
        }
        firePressed = false;
    }

    /// <summary>
    /// Uses the current maxHP, so call this after changing maxHP to get the new value.
    /// </summary>
    public void ResetHP()
    {
        HP = maxHP;
    }

    void MovePlayer()
    {
        // Take the input from keys
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        // Create a vector with the collected direction
        Vector2 movement = new Vector2(moveHorizontal, moveVertical);

        // Normalize it to get 1 in every direction
        movement.Normalize();

        // Check direction, change animation
        if (movement.x != 0 || movement.y != 0)
        {
            changeOrientation(movement);
        }
        
        // Move
        rb2d.AddForce(movement * (5 + stats.Speed) * 5);
    }

    // Not using vector because we need the values of x and y
    // to proceed to check wether x or y is the highest value
    void changeOrientation(Vector2 movement)
    {
        // Check wether x or y is the highest
        if (Mathf.Abs(movement.x) > Mathf.Abs(movement.y))
        {
            orientation = movement.x > 0 ? 1 : 3;
            // Flip is only updated on horizontal moves; moving vertically keeps the last facing.
            GetComponent<SpriteRenderer>().flipX = movement.x < 0;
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
        GameObject attack = (GameObject)Resources.Load("Prefabs/P_PlayerAttack", typeof(GameObject));

        // Get the player position
        Vector3 spawnPos = gameObject.transform.position;

        // Calc preffered positioning
        switch (orientation)
        {
            case 0: spawnPos.y -= 1.5f; break;
            case 1: spawnPos.x += 1.5f; break;
            case 2: spawnPos.y += 1.5f; break;
            case 3: spawnPos.x -= 1.5f; break;
        }

        // Instanciate the prefab
        GameObject spawnedAttack = Instantiate(attack, spawnPos, gameObject.transform.rotation);
        // The damage uses the Characteristics level, not the strength field that
        // CharacteristicsManager sets.
        spawnedAttack.GetComponent<GeneralAttack>().SetDamage(1 + stats.Strength);
        currentCooldown = GetCooldownValue(stats.Attacks);
    }

    // https://docs.unity3d.com/ScriptReference/Collider.OnTriggerEnter.html
    void OnTriggerEnter2D(Collider2D other)
    {
        // Verify that the player didn't die and if the collider is an attack
        if (HP >= 0 && other.tag.Equals("MonsterAttack"))
        {
            HP -= other.gameObject.GetComponent<GeneralAttack>().GetDamage();
            Debug.Log(gameObject.name + " -> HP:" + HP + "/" + maxHP);

            // Check if the player died
            // Move it
            if (HP <= 0)
            {
                // HP is restored only when the next non-home room loads.
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().GoBackHome();
            }
        }
    }

    // Appel depuis RoomManager
    public void AddArtifact(string artifact)
    {
        Debug.Log("Player received artifact : " + artifact);
    }
}
