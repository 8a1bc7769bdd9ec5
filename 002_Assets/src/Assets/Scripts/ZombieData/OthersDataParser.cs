/*
 * Reads the table of extra items (hand grenades, landmines, oil boxes and two bonus-box kinds)
 * into the static arrays of OthersPropertyData. A keyword line switches currentMode, and property
 * lines collect in propertyList until the next keyword or the end of parse. onEndGroup then writes
 * them to the field chosen by currentMode. A repeated section replaces the array written by the
 * earlier one.
 */
using System;
using System.Collections.Generic;


public class OthersDataParser
{
    /// <summary>
    /// NULL means no section has started yet; onEndGroup stores nothing in that mode.
    /// </summary>
    private enum Mode
    {
        NULL = 0,
        HAND_GRENADE = 1,
        LANDMINE = 2,
        OIL_BOX = 3,
        BOX_G = 4,
        BOX_H = 5,
    }

    static Mode currentMode;
    static List<OtherProperty> propertyList = new List<OtherProperty>();

    public static void parse(string fileName)
    {
        // Resetting the mode means the first keyword's flush stores nothing. Property lines read
        // before that keyword are collected but then cleared without being stored.
        currentMode = Mode.NULL;
        DataParser.parseText(fileName, deserialize);

        onEndGroup();
    }

    static void deserialize(string line)
    {
        if (line.Length == 0)
        {
            return;
        }

        // Checked in this order, so a line containing two keywords goes to the first that matches.
        if (line.Contains("handGrenade"))
        {
            // The previous section is flushed before the mode changes, so its items reach the
            // field of its own mode.
            onEndGroup();
            currentMode = Mode.HAND_GRENADE;
            propertyList.Clear();
        }
        else if (line.Contains("landmine"))
        {
            onEndGroup();
            currentMode = Mode.LANDMINE;
            propertyList.Clear();
        }
        else if (line.Contains("oilBox"))
        {
            onEndGroup();
            currentMode = Mode.OIL_BOX;
            propertyList.Clear();
        }
        else if (line.Contains("box_G"))
        {
            onEndGroup();
            currentMode = Mode.BOX_G;
            propertyList.Clear();
        }
        else if (line.Contains("box_H"))
        {
            onEndGroup();
            currentMode = Mode.BOX_H;
            propertyList.Clear();
        }
        else
        {
            parseCurrentLine(ref line);
        }
    }

    static void parseCurrentLine(ref string line)
    {
        OtherProperty data = new OtherProperty();
        propertyList.Add(data);

        // Layout is
        // maxLevel#damage#damageRadius#triggerSize#health#probabilityBonus#{weights}#(x,y) list,
        // with the last two fields optional.
        string[] splitedStr = line.Split(new char[] { '#' });
        data.maxLevel = int.Parse(splitedStr[0]);
        data.damage = DataParser.parseFloat(splitedStr[1]);
        data.damageRadius = DataParser.parseFloat(splitedStr[2]);
        data.triggerSize = DataParser.parseFloat(splitedStr[3]);
        data.health = DataParser.parseFloat(splitedStr[4]);
        data.probabilityBonus = DataParser.parseFloat(splitedStr[5]);
        // When field 6 is not an array, bonusWeightList keeps whatever value the new OtherProperty
        // starts with.
        if (isArrayValid(ref splitedStr[6]))
        {
            data.bonusWeightList = DataParser.parseFloatArray(splitedStr[6]);
        }
        if (isArrayValid(ref splitedStr[7]))
        {
            data.bonusCountRangeList = DataParser.parseVec2Array(splitedStr[7]);
        }
    }

    static bool isArrayValid(ref string str)
    {
        // A field of one character or fewer, such as "0" or "-", counts as absent. Longer text
        // counts only if it holds '{', so "{1,2}" passes and a bare "(1,2)" does not.
        if (str.Length <= 1)
        {
            return false;
        }
        return str.Contains("{");
    }

    static void onEndGroup()
    {
        // Mode.NULL matches no case, so nothing is stored.
        switch (currentMode)
        {
            case Mode.HAND_GRENADE:
                OthersPropertyData.handGrenadePropertyList = propertyList.ToArray();
                break;
            case Mode.LANDMINE:
                OthersPropertyData.landminePropertyList = propertyList.ToArray();
                break;
            case Mode.OIL_BOX:
                OthersPropertyData.oilBoxPropertyList = propertyList.ToArray();
                break;
            case Mode.BOX_G:
                OthersPropertyData.G_bonusBoxPropertyList = propertyList.ToArray();
                break;
            case Mode.BOX_H:
                OthersPropertyData.H_bonusBoxPropertyList = propertyList.ToArray();
                break;
        }
    }
}
