/*
 * Holds a zombie's stats per band. One is picked either by game level, walking the maxLevelList
 * bounds, or by zombie level, clamped into the list.
 */
using UnityEngine;

public class ZombiePropertyGroup
{
    public ZombieProperty[] zombiePropertyList;
    public int[] maxLevelList;

    public ZombiePropertyGroup(ZombieProperty[] _zombiePropertyList, int[] _maxLevelList)
    {
        this.zombiePropertyList = _zombiePropertyList;
        this.maxLevelList = _maxLevelList;
    }

    public ZombieProperty getPropertyByLevel(int level)
    {
        int index = 0;
        // With maxLevelList [3,8], level 5 passes 3 and stops at 8, giving entry 1.
        // zombiePropertyList needs at least as many entries as maxLevelList.
        while (index < this.maxLevelList.Length - 1 && level >= this.maxLevelList[index])
        {
            index++;
        }
        return this.zombiePropertyList[index];
    }

    public ZombieProperty getPropertyByZombieLevel(int zombieLevel)
    {
        // A zombieLevel of -2 gives entry 0.
        zombieLevel = Mathf.Clamp(zombieLevel, 0, this.zombiePropertyList.Length - 1);
        return this.zombiePropertyList[zombieLevel];
    }
}
