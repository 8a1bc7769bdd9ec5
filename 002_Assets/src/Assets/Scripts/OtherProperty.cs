/*
 * Settings for one level band of an item; the level lookup in OthersPropertyData uses an entry
 * only for levels below its maxLevel.
 */
using UnityEngine;

public class OtherProperty
{
    public int maxLevel;
    public float damage;
    public float damageRadius;
    public float triggerSize;
    public float health;
    public float probabilityBonus;
    public float[] bonusWeightList;
    public Vector2[] bonusCountRangeList;
}
