/*
 * Applies a tile value to one stat of the CharacteristicsManager, then recomputes that stat's
 * player level and the mob levels.
 */
using UnityEngine;
using UnityEngine.Events;

public class modificatorManager : MonoBehaviour
{
    public UnityEvent[] ev;
    public bool active = true;
    public CharacteristicsManager cha;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void addSomething(int val)
    {
        // Odd values raise a stat and even values lower it: 3 raises speed by one, 4 lowers it,
        // and any value outside 1 to 8 changes nothing.
        bool lower = true;
        // With a negative val, val%2 is -1, so negative values count as "lower".
        if(val%2==1)
        {
            lower = false;
        }
        if (val == 1 || val == 2)
        {
            addStrength(lower ? -1 : 1);
        }
        if (val == 3 || val == 4)
        {
            addSpeed(lower ? -1 : 1);
        }
        if (val == 5 || val == 6)
        {
            addAttack(lower ? -1 : 1);
        }
        if (val == 7 || val == 8)
        {
            addHealth(lower ? -1 : 1);

            
        }
    }
    void addStrength(int val)
    {
        // The counter changes before updateStrength reads it, and updateValues runs last so the
        // mobs use the new player level.
        cha.strength +=  val;
        cha.updateStrength();
        cha.updateValues();
    }
    void addSpeed(int val)
    {
        cha.speed +=  val;
        cha.updateSpeed();
        cha.updateValues();
    }
    void addAttack(int val)
    {
        cha.attacks +=  val;
        cha.updateAttacks();
        cha.updateValues();
    }
    void addHealth(int val)
    {
        cha.health +=  val;
        cha.updateHealth();
        cha.updateValues();
    }
}
