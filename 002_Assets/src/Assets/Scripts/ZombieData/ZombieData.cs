using UnityEngine;

public class ZombieData
{
    static bool isLevelInit = false;

    static ZombieLevelData[] levelList;

    public static ZombieWaveData[,] endless_presetWaveList;

    /// <summary>
    /// Loads once. The flag is set before parsing, so a failed parse is not retried.
    /// </summary>
    static void initLevel()
    {
        if (isLevelInit)
            return;
        isLevelInit = true;

        // no built-in levels: the data file is read even when isParseData is off
        levelList = DataParser.parseLevel();
    }

    public static ZombieLevelData getLevelData(int level)
    {
        initLevel();
        // Out-of-range levels use the first or last entry.
        level = Mathf.Clamp(level, 0, levelList.Length - 1);
        return levelList[level];
    }
}
