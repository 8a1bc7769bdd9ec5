/*
 * Serializable zombie stats: a health value, a shakePowerStep value and a probabilityBonus value,
 * plus a float probability list and a list of Vector2 count ranges. The constructor stores each
 * argument as given, and ToString formats all five fields, using DebugHelper for the two arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class H_ZombieProperty
{
	public int health;

	public float shakePowerStep;

	public float probabilityBonus;

	public float[] bonusProbabilityList;

	public Vector2[] bonusCountRangeList;

	public H_ZombieProperty()
	{
	}

	public H_ZombieProperty(int _health, float _shakePowerStep, float _probabilityBonus, float[] _bonusProbabilityList, Vector2[] _bonusCountRangeList)
	{
		this.health = _health;
		this.shakePowerStep = _shakePowerStep;
		this.probabilityBonus = _probabilityBonus;
		this.bonusProbabilityList = _bonusProbabilityList;
		this.bonusCountRangeList = _bonusCountRangeList;
	}

	public override string ToString()
	{
		return string.Concat(new object[]
		{
			"H_ZombieProperty{health:",
			this.health,
			" | shakePowerStep:",
			this.shakePowerStep,
			" | probabilityBonus:",
			this.probabilityBonus,
			" | bonusProbabilityList:",
			DebugHelper.arrayToString<float>(this.bonusProbabilityList),
			" | bonusCountRangeList:",
			DebugHelper.vec2Array2str(this.bonusCountRangeList),
			"}"
		});
	}
}
