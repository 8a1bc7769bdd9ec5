/*
 * Builds the endless-mode wave presets from a text table and stores them on
 * ZombieData.endless_presetWaveList as a [preset, wave] array. DataParser.parseText hands each
 * kept line to deserialize. A line containing "preset" opens a preset, and a line containing
 * "wave" appends an empty ZombieWaveData to the latest preset. Any other line is one spawn entry.
 * Spawn entries collect in the five static lists until onEndWave copies them into the last wave of
 * the last preset and clears them.
 */
using System.Collections.Generic;

public class Endless_GunnerDataParser
{
    static List<List<ZombieWaveData>> presetWavesList = new List<List<ZombieWaveData>>();

    /// <summary>
    /// Parallel per-spawn lists for the wave being read: index i in each list comes from the same
    /// data line.
    /// </summary>
    static List<float> zombieStartTimeList = new List<float>();
    static List<int> zombieTypeList = new List<int>();
    static List<List<float>> subZombieProbabilityList = new List<List<float>>();
    static List<int> zombieAmountsList = new List<int>();
    static List<float> zombieCreateTimeList = new List<float>();

    static string presetName = "preset";
    static string waveName = "wave";



    public static void parse(string fileName)
    {
        // Only the preset list is cleared here; the per-spawn lists are emptied by each onEndWave.
        presetWavesList.Clear();
        DataParser.parseText(fileName, deserialize);

        // The final wave has no following header to close it, so it is flushed here.
        onEndPreset();
        if (presetWavesList.Count != 0)
        {
            // Reached only when at least one preset was read; otherwise the earlier array stays in
            // place. The array width is the first preset's wave count.
            ZombieData.endless_presetWaveList = DataParser.convert2DList2Array(presetWavesList);
        }
    }

    static void deserialize(string line)
    {
        if (line.Length == 0)
        {
            return;
        }

        // Tested before the wave keyword, so a line containing both words starts a preset.
        if (line.Contains(presetName))
        {
            if (presetWavesList.Count != 0)
            {
                onEndPreset();
            }
            presetWavesList.Add(new List<ZombieWaveData>());
        }
        else if (line.Contains(waveName))
        {
            // A wave line needs an earlier preset line; with none, the index is -1 and this
            // throws.
            List<ZombieWaveData> presetWaves = presetWavesList[presetWavesList.Count - 1];
            // The first wave of a preset has nothing pending, because the preset header already
            // flushed the previous wave.
            if (presetWaves.Count != 0)
            {
                onEndWave();
            }

            presetWaves.Add(new ZombieWaveData());
        }
        else
        {
            parseWaveLine(ref line);
        }
    }

    static void onEndPreset()
    {
        onEndWave();
    }

    static void onEndWave()
    {
        if (presetWavesList.Count == 0)
        {
            return;
        }

        List<ZombieWaveData> presetWaves = presetWavesList[presetWavesList.Count - 1];
        ZombieWaveData lastWave = presetWaves[presetWaves.Count - 1];
        lastWave.startTimeList = zombieStartTimeList.ToArray();
        lastWave.zombieTypeList = zombieTypeList.ToArray();
        lastWave.subZombieProbabilityList = subZombieProbabilityList.ToArray();
        lastWave.amountsList = zombieAmountsList.ToArray();
        lastWave.totalCreateTimeList = zombieCreateTimeList.ToArray();

        zombieStartTimeList.Clear();
        zombieTypeList.Clear();
        subZombieProbabilityList.Clear();
        zombieAmountsList.Clear();
        zombieCreateTimeList.Clear();
    }

    static void parseWaveLine(ref string line)
    {
        // Fields are start#type#{probabilities}#amount#createTime. For example,
        // "2#L2#{0.3f,0.7f}#10#5.5" adds 2, 1, [0.3, 0.7], 10 and 5.5 to the five lists.
        string[] splitedStr = line.Split(new char[] { '#' });
        zombieStartTimeList.Add(DataParser.parseFloat(splitedStr[0]));
        //将字母转成数字
        if (splitedStr[1] == "L1")
        {
            // L1, L2 and L3 become 0, 1 and 2; any other text adds no type, so this list is left
            // one entry shorter than its parallel lists.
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
        // The split also cuts on 'f', so "{0.3f,0.7f}" yields empty pieces around "0.3" and "0.7".
        // The empty pieces are skipped, giving [0.3, 0.7].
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
