/*
 * Holds the two highway-mode table parsers, each of which turns header lines into records and
 * attaches the data lines that follow. H_LevelDataParser makes one H_LevelData per line containing
 * "level" and reads its task indices and conditions from the text after the keyword. Each later
 * line is one road section, collected in sectionDataList until onEndLevel attaches the sections to
 * the latest level. H_ZombieDataParser opens an H_ZombiePropertyGroup per line containing "zombie"
 * and collects one property and one max level per data line until onEndZombie fills the group.
 * Both parsers flush the last open block at the end of parse.
 */
using System;
using System.Collections.Generic;

public class H_LevelDataParser
{
    static List<H_LevelData> levelDataList = new List<H_LevelData>();
    /// <summary>
    /// Sections of the level currently being read; they are handed to that level and cleared in
    /// onEndLevel.
    /// </summary>
    static List<H_SectionData> sectionDataList = new List<H_SectionData>();

    public static H_LevelData[] parse(string fileName)
    {
        levelDataList.Clear();
        DataParser.parseText(fileName, deserialize);

        // The last level has no following header, so its sections are attached here; with no
        // levels read this returns at once.
        onEndLevel();

        return levelDataList.ToArray();
    }

    static void deserialize(string line)
    {
        if (line.Length == 0)
        {
            return;
        }

        if (line.Contains("level"))
        {
            if (levelDataList.Count != 0)
            {
                onEndLevel();
            }

            H_LevelData levelData = new H_LevelData();

            // Only the text after the first "level" is data. For example, "level{1,3}#{10,0.5}"
            // leaves "{1,3}#{10,0.5}", giving indices [1,3] and conditions [10, 0.5].
            int index = line.IndexOf("level");
            index += "level".Length;
            string dataStr = line.Substring(index);

            string[] splitedStr = dataStr.Split(new char[] { '#' });
            levelData.levelTaskIndexList = DataParser.parseIntArray(splitedStr[0]);
            levelData.levelTaskConditionList = DataParser.parseFloatArray(splitedStr[1]);
            for (int i = 0; i < levelData.levelTaskIndexList.Length; i++)
            {
                // Task indices are one-based in the file and become zero-based here, so [1,3]
                // turns into [0,2].
                levelData.levelTaskIndexList[i]--;
            }
            levelDataList.Add(levelData);
        }
        else
        {
            parseLevelLine(ref line);
        }
    }

    static void onEndLevel()
    {
        if (levelDataList.Count == 0)
        {
            return;
        }

        // ToArray gives the level its own array, so clearing sectionDataList next does not empty
        // it.
        levelDataList[levelDataList.Count - 1].sectionList = sectionDataList.ToArray();
        sectionDataList.Clear();
    }

    static void parseLevelLine(ref string line)
    {
        H_SectionData data = new H_SectionData();
        sectionDataList.Add(data);

        // Same nine-field section layout as the endless highway table.
        string[] splitedStr = line.Split(new char[] { '#' });
        data.length = DataParser.parseFloat(splitedStr[0]);
        data.safetyLength = DataParser.parseFloat(splitedStr[1]);
        data.bonusZombieSpaceRange = DataParser.parseVec2(splitedStr[2]);
        data.roadBlockTypeList = DataParser.parseFloatArray(splitedStr[3]);
        data.roadBlockSpaceRangeStart = DataParser.parseVec2(splitedStr[4]);
        data.roadBlockSpaceRangeEnd = DataParser.parseVec2(splitedStr[5]);
        data.attackZombieTypeList = DataParser.parseFloatArray(splitedStr[6]);
        data.attackZombieSpaceRange = DataParser.parseVec2(splitedStr[7]);
        data.carSpeed = DataParser.parseFloat(splitedStr[8]);
    }
}


public class H_ZombieDataParser
{
    static List<H_ZombiePropertyGroup> zombieGroupDataList = new List<H_ZombiePropertyGroup>();
    static List<H_ZombieProperty> zombiePropertyList = new List<H_ZombieProperty>();
    /// <summary>
    /// Parallel to zombiePropertyList: entry i is the first field of the same data line.
    /// </summary>
    static List<int> maxLevelList = new List<int>();

    public static H_ZombiePropertyGroup[] parse(string fileName)
    {
        zombieGroupDataList.Clear();
        DataParser.parseText(fileName, deserialize);

        // onEndZombie has no empty check and reads the last group, so the file needs at least one
        // group header.
        onEndZombie();

        return zombieGroupDataList.ToArray();
    }

    static void deserialize(string line)
    {
        if (line.Length == 0)
        {
            return;
        }

        // Any line containing "zombie" counts as a header, so data lines must not contain that
        // word.
        if (line.Contains("zombie"))
        {
            // The first group has no earlier group to flush.
            if (zombieGroupDataList.Count != 0)
            {
                onEndZombie();
            }

            zombieGroupDataList.Add(new H_ZombiePropertyGroup());
        }
        else
        {
            parseZombieLine(ref line);
        }
    }

    static void onEndZombie()
    {
        H_ZombiePropertyGroup currentGroup = zombieGroupDataList[zombieGroupDataList.Count - 1];
        currentGroup.zombiePropertyList = zombiePropertyList.ToArray();
        currentGroup.maxLevelList = maxLevelList.ToArray();
        zombiePropertyList.Clear();
        maxLevelList.Clear();
    }


    static void parseZombieLine(ref string line)
    {
        H_ZombieProperty data = new H_ZombieProperty();
        zombiePropertyList.Add(data);

        // Layout is maxLevel#health#shakePowerStep#probabilityBonus#{weights}#(x,y) list. The max
        // level is kept apart from the property, and the remaining fields are read at offsets from
        // index 1.
        string[] splitedStr = line.Split(new char[] { '#' });
        maxLevelList.Add(int.Parse(splitedStr[0]));
        int index = 1;
        data.health = int.Parse(splitedStr[index]);
        data.shakePowerStep = DataParser.parseFloat(splitedStr[index + 1]);
        data.probabilityBonus = DataParser.parseFloat(splitedStr[index + 2]);
        data.bonusProbabilityList = DataParser.parseFloatArray(splitedStr[index + 3]);
        data.bonusCountRangeList = DataParser.parseVec2Array(splitedStr[index + 4]);
    }
}
