/*
 * Holds one tank's combat stats for a battle, on top of the hit points it inherits from
 * Destroyable. Shell and ShellSPG read these getters and call applyDamage during combat.
 */
using UnityEngine;

//Tank
public class BattleTank : Destroyable
{
	public Tank tank;
	public InfoTank infoTank;

    private int _armor;
    private int _damage;
    private int _rof;
    private int _penetration;

    /// <summary>
    /// Shell treats team 1 as the side that earns cash, and only kills of tanks outside team 1 are
    /// counted.
    /// </summary>
    public int team;

    public BattleTank(Tank tank)
    {
        this.tank = tank;
        infoTank = tank.infoTank;
        // Each grade adds 20% to hp, damage and rof, and a flat 10 to armor and penetration. Grade
        // 1 with hp 100 gives 120, and rof 10 gives (int)12 * 2 = 24, because only this
        // constructor doubles rof.
        _hp = _maxHp = (int)(infoTank.hp * (1f + (tank.grade * 0.2f)));
        _armor = infoTank.armor + tank.grade * 10;
        _damage = (int)(infoTank.damage * (1f + (tank.grade * 0.2f)));
        _rof = (int)(infoTank.rof * (1f + (tank.grade * 0.2f)))*2;
        _penetration = infoTank.penetration + tank.grade * 10;
    }

    public BattleTank(InfoTank infoTank, float hpRate = 1f)
    {
        this.infoTank = infoTank;
        // hpRate scales only hp, truncated toward zero: 0.5 with hp 75 gives 37.
        _hp = _maxHp = (int)(infoTank.hp * hpRate);
        _armor = infoTank.armor;
        _damage = infoTank.damage;
        _rof = infoTank.rof;
        _penetration = infoTank.penetration;
    }

    public int armor
    {
        get
        {
            return _armor;
        }
    }

    public int damage
    {
        get
        {
            return _damage;
        }
    }

    public int rof
    {
        get
        {
            return _rof;
        }
    }

    public int penetration
    {
        get
        {
            return _penetration;
        }
    }
}
