/*
 * Reads the zombie table into an array of lists of ZombiePropertyGroup. A "zombieGroup" line opens
 * an outer list, and a "zombie" line closes the zombie being read. Each data line adds one
 * ZombieProperty and its max level to the pending lists. onEndZombie wraps those lists in a
 * ZombiePropertyGroup, appends it to the latest outer list and clears them.
 */
using System;
using System.Collections.Generic;

public class ZombieDataParser
{
    static List<List<ZombiePropertyGroup>> zombieGroupDataList = new List<List<ZombiePropertyGroup>>();
    static List<ZombieProperty> zombiePropertyList = new List<ZombieProperty>();
    static List<int> maxLevelList = new List<int>();

    static string zombieName = "zombie";
    static string zombieGroupName = "zombieGroup";

    public static List<ZombiePropertyGroup>[] parse(string fileName)
    {
        zombieGroupDataList.Clear();
        DataParser.parseText(fileName, deserialize);

        // The last zombie has no following header, so it is closed here; this needs at least one
        // group header, or the index is -1.
        onEndZombieGroup();

        return zombieGroupDataList.ToArray();
    }

    static void deserialize(string line)
    {
        if (line.Length <= 1)
        {
            return;
        }

        // "zombieGroup" contains "zombie", so it has to be tested first; in the other order every
        // group header would be taken as a zombie header.
        if (line.Contains(zombieGroupName))
        {
            if (zombieGroupDataList.Count != 0)
            {
                onEndZombieGroup();
            }
            zombieGroupDataList.Add(new List<ZombiePropertyGroup>());
        }
        else if (line.Contains(zombieName))
        {
            // Closes the previous zombie only if it has data lines, so a zombie header right after
            // a group header adds no empty entry.
            if (zombiePropertyList.Count != 0)
            {
                onEndZombie();
            }
        }
        else
        {
            parseZombieLine(ref line);
        }
    }

    static void onEndZombieGroup()
    {
        onEndZombie();
    }

    static void onEndZombie()
    {
        // ToArray gives the group its own arrays, so clearing the lists next does not empty them.
        zombieGroupDataList[zombieGroupDataList.Count - 1].Add(new ZombiePropertyGroup(zombiePropertyList.ToArray(), maxLevelList.ToArray()));
        zombiePropertyList.Clear();
        maxLevelList.Clear();
    }


    static void parseZombieLine(ref string line)
    {
        ZombieProperty data = new ZombieProperty();
        zombiePropertyList.Add(data);

        // Layout is maxLevel#health#speed#dps#probabilityBonus#{weights}#(x,y) list; the max level
        // is stored apart from the property.
        string[] splitedStr = line.Split(new char[] { '#' });
        maxLevelList.Add(int.Parse(splitedStr[0]));
        int index = 1;
        data.health = int.Parse(splitedStr[index]);
        data.speed = DataParser.parseFloat(splitedStr[index + 1]);
        data.dps = DataParser.parseFloat(splitedStr[index + 2]);
        data.probabilityBonus = DataParser.parseFloat(splitedStr[index + 3]);
        data.bonusProbabilityList = DataParser.parseFloatArray(splitedStr[index + 4]);
        data.bonusCountRangeList = DataParser.parseVec2Array(splitedStr[index + 5]);
    }
}
