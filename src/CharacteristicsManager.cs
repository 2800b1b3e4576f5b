/*
 * Turns raw stat counters into player levels from -4 to limite, applies them to the
 * PlayerController and to the stat icons, and derives monster stats from the player's levels.
 * modificatorManager changes a counter, then calls the matching update method and updateValues.
 * Update also reruns updateValues every frame, so the mobs array follows the player's
 * Characteristics. Each spawned GaneshController gets its numbers once, through updatemob.
 */
using UnityEngine;

public class CharacteristicsManager : MonoBehaviour
{
    /// <summary>
    /// Raw counters that modificatorManager moves by one step at a time; speed is used as a level
    /// directly, while the other three are halved in their update methods.
    /// </summary>
    public int speed;
    public int strength;
    public int health;
    public int attacks;

    public float speedRatio = 1.5f;
    public float strengthRatio = 1.5f;
    public float healthRatio = 1.5f;
    public float attacksRatio = 1.5f;

    public Characteristics player;
    public Characteristics[] mobs;
    public PlayerController pc;

    /// <summary>
    /// Upper clamp for every level; the lower clamp is fixed at -4.
    /// </summary>
    public int limite = 4;

     public bool speedArti;
     public bool strengthArti;
     public bool healthArti;
     public bool attacksArti;

     /// <summary>
     /// Indexed by level + 4, so level -4 shows spr[0] and level 4 shows spr[8]; sprre[0] to
     /// sprre[3] are the speed, strength, attacks and health icons.
     /// </summary>
     public Sprite[] spr;
     public SpriteRenderer[] sprre;

    // Start is called before the first frame update
    void Start()
    {
        // Asks Unity to render at 60 frames per second, which sets how often Update, and with it
        // updateValues, runs.
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        updateValues();
    }
    public void updatemob(GaneshController mob)
    {
        // Each factor is the player level plus one: level -4 gives 0, so that mob stat becomes 0,
        // and level 2 gives 3, and 3 × 1.5 = 4.5 is truncated to 4.
        float speedFactor = player.Speed + 1;
        float strengthFactor = player.Strength + 1;
        float healthFactor = player.Health + 1;
        float attacksFactor = player.Attacks + 1;
        Debug.Log(speedFactor+" "+strengthFactor+" "+healthFactor+" "+attacksFactor);
        // Each mob stat scales with the ratio written beside it, for example strength with
        // speedRatio, so changing one ratio field changes a different stat.
        mob.strength = (int)(strengthFactor * speedRatio);
        mob.attackSpeed = (int)(attacksFactor * strengthRatio);
        mob.maxHP = (int)(healthFactor * attacksRatio);
        mob.speed = (int)(speedFactor * healthRatio);
    }
    public void updateValues()
    {
        foreach (Characteristics mob in mobs)
        {
            // Truncation toward zero, then clamped to the levels: Strength -3 gives -4.5, stored as
            // -4, and Strength 4 gives 6, stored as 4.
            mob.Strength = Mathf.Clamp((int)(player.Strength * speedRatio), -4, limite);
            mob.Attacks = Mathf.Clamp((int)(player.Attacks * strengthRatio), -4, limite);
            mob.Health = Mathf.Clamp((int)(player.Health * attacksRatio), -4, limite);
            mob.Speed = Mathf.Clamp((int)(player.Speed * healthRatio), -4, limite);
        }
    }
    public void toggleSpeedArtifact()
    {
        // Each call flips the flag, so two calls restore it.
        speedArti = !speedArti;
    }
    public void toggleStrengthArtifact()
    {
        strengthArti = !strengthArti;
    }
    public void toggleHeathArtifact()
    {
        healthArti = !healthArti;
    }
    public void toggleAttacksArtifact()
    {
        attacksArti = !attacksArti;
    }
    public void updateSpeed()
    {
        // Speed is not halved, so each raw step moves the level by one.
        player.Speed = speed;

        if (player.Speed > limite)
        {
            player.Speed = limite;
        }
        if (player.Speed < -4)
        {
            player.Speed = -4;
        }

        sprre[0].sprite = spr[player.Speed + 4];

    }
    public void updateStrength()
    {
        // Integer division truncates toward zero: raw 1 and 2 give level 1 and raw 3 gives 2,
        // while raw -2, -1 and 0 all give level 0 and raw -3 gives -1.
        player.Strength = (strength+1)/2;

        if (player.Strength > limite)
        {
            player.Strength = limite;
        }
        if (player.Strength < -4)
        {
            player.Strength = -4;
        }
        // The chain is the same as 16 + 2 × level, from 8 at level -4 to 24 at level 4.
        if (player.Strength == -4)
        {
            pc.strength = 8;
        } else if (player.Strength == -3)
        {
            pc.strength = 10;
        }
        else if (player.Strength == -2)
        {
            pc.strength = 12;
        }
        else if (player.Strength == -1)
        {
            pc.strength = 14;
        }
        else if (player.Strength == 0)
        {
            pc.strength = 16;
        }
        else if (player.Strength == 1)
        {
            pc.strength = 18;
        }
        else if (player.Strength == 2)
        {
            pc.strength = 20;
        }
        else if (player.Strength == 3)
        {
            pc.strength = 22;
        }
        else if (player.Strength == 4)
        {
            pc.strength = 24;
        }
        sprre[1].sprite = spr[player.Strength + 4];

    }
    public void updateAttacks()
    {
        // Same halving and clamping as strength, so raw 3 gives attack level 2.
        player.Attacks = (attacks+1) / 2;


        if (player.Attacks > limite) 
        { 
            player.Attacks = limite;
        }
        if (player.Attacks < -4)
        {
            player.Attacks = -4;
        }
        sprre[2].sprite = spr[player.Attacks + 4];

        pc.GetCooldownValue(player.Attacks);
    }
    public void updateHealth()
    {
        player.Health = (health + 1) / 2;

        if (player.Health > limite)
        {
            player.Health = limite;
        }
        if (player.Health < -4)
        {
            player.Health = -4;
        }
        // Same 16 + 2 × level mapping as strength, applied to maxHP: level 1 gives 18.
        if (player.Health == -4)
        {
            pc.maxHP = 8;
        }
        else if (player.Health == -3)
        {
            pc.maxHP = 10;
        }
        else if (player.Health == -2)
        {
            pc.maxHP = 12;
        }
        else if (player.Health == -1)
        {
            pc.maxHP = 14;
        }
        else if (player.Health == 0)
        {
            pc.maxHP = 16;
        }
        else if (player.Health == 1)
        {
            pc.maxHP = 18;
        }
        else if (player.Health == 2)
        {
            pc.maxHP = 20;
        }
        else if (player.Health == 3)
        {
            pc.maxHP = 22;
        }
        else if (player.Health == 4)
        {
            pc.maxHP = 24;
        }
        // Called once maxHP is recomputed, so HP is refilled to the new maxHP.
        pc.ResetHP();
        sprre[3].sprite = spr[player.Health + 4];

    }
}
