/*
 * Serves item settings for hand grenades, landmines and two kinds of bonus box. The arrays are
 * filled by DataParser.parseOthers, which each public getter triggers through init before reading.
 * Career getters choose an entry from GameController's career level by walking the maxLevel
 * bounds. The ByIndex getters clamp a stage number into the array instead.
 */
using UnityEngine;

public class OthersPropertyData
{
    static bool isInit = false;

    public static OtherProperty[] handGrenadePropertyList;
    public static OtherProperty[] landminePropertyList;
    public static OtherProperty[] oilBoxPropertyList;
    public static OtherProperty[] G_bonusBoxPropertyList;
    public static OtherProperty[] H_bonusBoxPropertyList;

    static void init()
    {
        if (isInit)
            return;
        // The flag is set before parsing, so parseOthers is started at most once, even if it
        // throws.
        isInit = true;

        // no built-in properties: the data file is read even when isParseData is off
        DataParser.parseOthers();
    }

    /// <summary>
    /// The list needs at least one entry; the last entry serves every level past the final bound.
    /// </summary>
    static OtherProperty getPropertyByLevel(OtherProperty[] propertyList, int level)
    {
        int index = 0;
        // With maxLevels [5,10,20], level 7 passes 5 and stops at 10, giving entry 1. Level 25
        // stops at index 2, because the walk never goes past the last entry.
        while (index < propertyList.Length - 1 && level >= propertyList[index].maxLevel)
        {
            index++;
        }
        return propertyList[index];
    }

    static OtherProperty getPropertyByIndex(OtherProperty[] propertyList, int index)
    {
        // A stage of -1 gives entry 0, and a stage past the end gives the last entry.
        index = Mathf.Clamp(index, 0, propertyList.Length - 1);
        return propertyList[index];
    }

    public static OtherProperty getCareerHandGrenadeProperty()
    {
        init();
        return getPropertyByLevel(handGrenadePropertyList, GameController.getCareerLevel());
    }

    public static OtherProperty getCareerLandmineProperty()
    {
        init();
        return getPropertyByLevel(landminePropertyList, GameController.getCareerLevel());
    }

    public static OtherProperty getCareerG_bonusBoxProperty()
    {
        init();
        return getPropertyByLevel(G_bonusBoxPropertyList, GameController.getCareerLevel());
    }

    public static OtherProperty getG_bonusBoxPropertyByIndex(int stage)
    {
        init();
        return getPropertyByIndex(G_bonusBoxPropertyList, stage);
    }

    public static OtherProperty getCareerH_bonusBoxProperty()
    {
        init();
        return getPropertyByLevel(H_bonusBoxPropertyList, GameController.getCareerLevel());
    }

    public static OtherProperty getH_bonusBoxPropertyByIndex(int stage)
    {
        init();
        return getPropertyByIndex(H_bonusBoxPropertyList, stage);
    }
}
