/*
 * Reads the level table into ZombieLevelData records, with waves inside levels and spawn lines
 * inside waves. A "level" line creates a record from the fields after the keyword, and a "wave"
 * line records a wave start time. Every other line is one spawn entry added to five parallel
 * lists. onEndWave packs those lists into a new ZombieWaveData appended to waveDataList.
 * onEndLevel closes the open wave and gives the level its wave list and start times. Each header
 * closes the block before it, and parse closes the last one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelDataParser
{

    static List<ZombieLevelData> levelDataList = new List<ZombieLevelData>();

    /// <summary>
    /// One start time per wave header of the current level, alongside the waves built by onEndWave;
    /// both lists are cleared when the level is closed.
    /// </summary>
    static List<float> waveStartTimeList = new List<float>();
    static List<ZombieWaveData> waveDataList = new List<ZombieWaveData>();

    /// <summary>
    /// Parallel per-spawn lists for the wave being read: index i in each list comes from the same
    /// data line.
    /// </summary>
    static List<float> zombieStartTimeList = new List<float>();
    static List<int> zombieTypeList = new List<int>();
    static List<List<float>> subZombieProbabilityList = new List<List<float>>();
    static List<int> zombieAmountsList = new List<int>();
    static List<float> zombieCreateTimeList = new List<float>();

    static string levelName = "level";
    static string waveName = "wave";

    public static ZombieLevelData[] parse(string fileName)
    {
        DataParser.parseText(fileName, deserialize);

        // The last level and its last wave have no following header, so they are closed here.
        onEndLevel();

        return levelDataList.ToArray();
    }

    static void deserialize(string line)
    {
        // Lines of one character or fewer, such as a lone '\r', are skipped.
        if (line.Length <= 1)
        {
            return;
        }

        // Tested before the wave keyword, so a line containing both words is read as a level
        // header.
        if (line.Contains(levelName))
        {
            if (levelDataList.Count != 0)
            {
                onEndLevel();
            }

            ZombieLevelData levelData = new ZombieLevelData();

            // Only the text after "level" is data. For example, "level{2}#{30}#4#{1,2}" gives task
            // indices [1] after the decrement below, conditions [30], a direction count of 4 and
            // preset counts [1,2].
            int index = line.IndexOf(levelName);
            index += levelName.Length;
            string dataStr = line.Substring(index);

            string[] splitedStr = dataStr.Split(new char[] { '#' });
            levelData.levelTaskIndexList = DataParser.parseIntArray(splitedStr[0]);
            for (int i = 0; i < levelData.levelTaskIndexList.Length; i++)
            {
                // Task indices are one-based in the file and zero-based in memory.
                levelData.levelTaskIndexList[i]--;
            }
            levelData.levelTaskConditionList = DataParser.parseFloatArray(splitedStr[1]);
            levelData.canLookDirectionCount = int.Parse(splitedStr[2]);
            levelData.presetCountList = DataParser.parseIntArray(splitedStr[3]);

            levelDataList.Add(levelData);
        }
        else if (line.Contains(waveName))
        {
            // onEndLevel clears the start times, so the first wave header of each level finds the
            // list empty and flushes nothing; later headers close the previous wave.
            if (waveStartTimeList.Count != 0)
            {
                onEndWave();
            }

            int index = line.IndexOf(waveName);
            index += waveName.Length;
            // "wave 12.5" passes " 12.5" to parseFloat, which reads 12.5 because float parsing
            // accepts leading white space.
            float startTime = DataParser.parseFloat(line.Substring(index));
            waveStartTimeList.Add(startTime);
        }
        else
        {
            parseWaveLine(ref line);
        }
    }

    static void onEndLevel()
    {
        if (levelDataList.Count == 0)
        {
            return;
        }
        // Closes the level's last wave, which no later wave header will close.
        onEndWave();

        ZombieLevelData lastLevelData = levelDataList[levelDataList.Count - 1];
        lastLevelData.waveStartTimeList = waveStartTimeList.ToArray();
        lastLevelData.waveDataList = waveDataList.ToArray();
        waveDataList.Clear();
        waveStartTimeList.Clear();
    }

    static void onEndWave()
    {
        // A fresh wave is built here, so the lists below can be cleared without touching the
        // copies it holds.
        ZombieWaveData waveData = new ZombieWaveData();
        waveData.startTimeList = zombieStartTimeList.ToArray();
        waveData.zombieTypeList = zombieTypeList.ToArray();
        waveData.subZombieProbabilityList = subZombieProbabilityList.ToArray();
        waveData.amountsList = zombieAmountsList.ToArray();
        waveData.totalCreateTimeList = zombieCreateTimeList.ToArray();
        waveDataList.Add(waveData);

        zombieStartTimeList.Clear();
        zombieTypeList.Clear();
        subZombieProbabilityList.Clear();
        zombieAmountsList.Clear();
        zombieCreateTimeList.Clear();
    }

    static void parseWaveLine(ref string line)
    {
        // Same layout as the endless gunner table: start#L1..L3#{probabilities}#amount#createTime.
        string[] splitedStr = line.Split(new char[] { '#' });
        zombieStartTimeList.Add(DataParser.parseFloat(splitedStr[0]));
        //将字母转成数字
        if (splitedStr[1] == "L1")
        {
            // L1, L2 and L3 become 0, 1 and 2; other text adds no type.
            zombieTypeList.Add(0);
        }
        else if (splitedStr[1] == "L2")
        {
            zombieTypeList.Add(1);
        }
        else if (splitedStr[1] == "L3")
        {
            zombieTypeList.Add(2);
        }

        //subZombieProbabilityList
        string[] splitedStr_subZombieProb = splitedStr[2].Split(new char[] { '{', ',', '}', 'f' });
        // The split also cut on 'f', so "{0.5f,0.5f}" leaves only "0.5" twice once the empty
        // pieces are skipped.
        List<float> tmpSubZombieProList = new List<float>();
        for (int i = 0; i < splitedStr_subZombieProb.Length; i++)
        {
            if (splitedStr_subZombieProb[i].Length != 0)
            {
                tmpSubZombieProList.Add(DataParser.parseFloat(splitedStr_subZombieProb[i]));
            }
        }
        subZombieProbabilityList.Add(tmpSubZombieProList);

        zombieAmountsList.Add(int.Parse(splitedStr[3]));
        zombieCreateTimeList.Add(DataParser.parseFloat(splitedStr[4]));
    }
}
