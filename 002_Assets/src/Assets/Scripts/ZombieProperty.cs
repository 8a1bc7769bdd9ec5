/*
 * Stats for one zombie band: health, speed, damage per second and bonus drop settings. The full
 * constructor stores the given array references, so both sides share the same arrays.
 */
using UnityEngine;

public class ZombieProperty
{
    public int health;
    public float speed;
    public float dps;
    public float probabilityBonus;
    public float[] bonusProbabilityList;
    public Vector2[] bonusCountRangeList;

    public ZombieProperty()
    {
    }

    public ZombieProperty(int _health, float _speed, float _dps, float _probabilityBonus, float[] _bonusProbabilityList, Vector2[] _bonusCountRangeList)
    {
        this.health = _health;
        this.speed = _speed;
        this.dps = _dps;
        this.probabilityBonus = _probabilityBonus;
        this.bonusProbabilityList = _bonusProbabilityList;
        this.bonusCountRangeList = _bonusCountRangeList;
    }
}
