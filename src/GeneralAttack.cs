using UnityEngine;

/// <summary>
/// A short-lived hitbox that carries damage and removes itself after a set number of ticks.
/// </summary>
public class GeneralAttack : MonoBehaviour
{
    private int _attackLife;
    private int _damage;

    // Awake is called during Instantiate
    void Awake()
    {
        // Set before Instantiate returns, so a later SetLifeTime call replaces this default.
        _attackLife = 60;
    }

    public void SetDamage(int damage)
    {
        // Negative damage is ignored, leaving the previous value in place, 0 by default.
        if (damage >= 0)
            _damage = damage;
    }
    public int GetDamage()
    {
        return _damage;
    }

    public void SetLifeTime(int lt)
    {
        _attackLife = lt;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (_attackLife > 0)
        {
            _attackLife--;
        }
        else
        {
            Destroy(gameObject);
            Destroy(this);
        }
    }
}
