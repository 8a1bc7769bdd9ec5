/*
 * Holds zombie properties indexed in parallel with a list of level bounds, offering lookup by game
 * level or by direct zombie level.
 */
using UnityEngine;

public class H_ZombiePropertyGroup
{
	public H_ZombieProperty[] zombiePropertyList;

	public int[] maxLevelList;

	public H_ZombiePropertyGroup()
	{
	}

	public H_ZombiePropertyGroup(H_ZombieProperty[] _zombiePropertyList, int[] _maxLevelList)
	{
		this.zombiePropertyList = _zombiePropertyList;
		this.maxLevelList = _maxLevelList;
	}

	/// <summary>
	/// Advances while level is at or above the current bound; the last bound is never tested, so
	/// the last property covers everything beyond. E.g. bounds {5, 10, 99}: level 7 returns index 1
	/// and level 12 returns index 2.
	/// </summary>
	public H_ZombieProperty getPropertyByLevel(int level)
	{
		int index = 0;
		while (index < this.maxLevelList.Length - 1 && level >= this.maxLevelList[index])
		{
			index++;
		}
		return this.zombiePropertyList[index];
	}

	public H_ZombieProperty getPropertyByZombieLevel(int zombieLevel)
	{
		// Out-of-range levels are clamped to the first or last property.
		zombieLevel = Mathf.Clamp(zombieLevel, 0, this.zombiePropertyList.Length - 1);
		return this.zombiePropertyList[zombieLevel];
	}

	public override string ToString()
	{
		string text = "H_ZombiePropertyGroup\n{";
		for (int i = 0; i < this.zombiePropertyList.Length; i++)
		{
			text = string.Concat(new object[]
			{
				text,
				"\n\tmaxLevel:",
				this.maxLevelList[i],
				" ",
				this.zombiePropertyList[i]
			});
		}
		text += "\n}";
		return text;
	}
}
