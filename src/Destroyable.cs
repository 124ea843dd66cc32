/*
 * Tracks current and maximum hit points; damage lowers hp to no less than zero and reports the
 * amount actually taken.
 */
using UnityEngine;

public class Destroyable
{
    protected int _hp;
    protected int _maxHp;

    public Destroyable()
    {

    }

    public Destroyable(int maxHp)
    {
        _hp = _maxHp = maxHp;
    }

    public bool isDead
    {
        get { if (_hp <= 0) return true; else return false; }
    }

    //return real damage
    public int applyDamage(int damage)
    {
        // Overkill is clipped: with 30 hp, a hit of 50 sets hp to 0 and returns 30.
        int tmpHp = _hp - damage;
        if (tmpHp < 0)
        {
            tmpHp = 0;
            damage = _hp;
        }
        _hp = tmpHp;
        return damage;
    }

    public int hp
    {
        get
        {
            return _hp;
        }
    }

    public int maxHp
    {
        get
        {
            return _maxHp;
        }
    }
}
