/*
 * Reads the endless highway table into one list of road sections per stage and stores the result
 * on H_Data.endless_DataList as an array of lists. A line containing "stage" opens a new stage,
 * and every other non-empty line becomes one H_SectionData appended to the latest stage. Because
 * the inner lists are kept as lists, stages may hold different numbers of sections.
 */
using System.Collections.Generic;

public class Endless_HighwayDataParser
{
    static List<List<H_SectionData>> presetSectionDataList = new List<List<H_SectionData>>();

    public static void parse(string fileName)
    {
        presetSectionDataList.Clear();
        DataParser.parseText(fileName, deserialize);

        // onEndStage has no per-stage state to flush, since sections go straight into their stage.
        // The result is assigned even when nothing was read, so an empty file leaves an empty
        // array.
        onEndStage();

        //结果赋值给H_Data的静态成员
        H_Data.endless_DataList = presetSectionDataList.ToArray();
    }

    static void deserialize(string line)
    {
        if (line.Length == 0)
        {
            return;
        }

        if (line.Contains("stage"))
        {
            if (presetSectionDataList.Count != 0)
            {
                onEndStage();
            }
            presetSectionDataList.Add(new List<H_SectionData>());
        }
        else
        {
            parsePresetLine(ref line);
        }
    }

    static void onEndStage()
    {
    }


    static void parsePresetLine(ref string line)
    {
        // A section line before any stage line indexes -1 and throws.
        presetSectionDataList[presetSectionDataList.Count - 1].Add(parseSectionData(ref line));
    }

    static H_SectionData parseSectionData(ref string line)
    {
        H_SectionData data = new H_SectionData();

        // Nine '#' fields: length, safetyLength, a "(a,b)" range, a "{...}" block-type list, two
        // "(a,b)" ranges, a "{...}" attack-type list, a "(a,b)" range and the car speed.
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

        return data;
    }
}
