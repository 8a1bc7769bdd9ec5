/*
 * Reads a gun or rocket table into a [weapon, level] grid of WeaponProperty. The caller passes the
 * header keyword: a line containing it opens a weapon row, and every other line longer than one
 * character adds one level to the latest row. The column count comes from the first weapon's level
 * count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeaponDataParser
{
    static List<List<WeaponProperty>> weaponDataList = new List<List<WeaponProperty>>();

    static string flagName = "gun";

    public static WeaponProperty[,] parse(string fileName, string _flagName)
    {
        weaponDataList.Clear();
        // deserialize reads this static flag, so it must be set before parseText runs.
        flagName = _flagName;

        DataParser.parseText(fileName, deserialize);

        onEndWeapon();

        return DataParser.convert2DList2Array(weaponDataList);
    }

    static void deserialize(string line)
    {
        if (line.Length <= 1)
        {
            return;
        }

        if (line.Contains(flagName))
        {
            if (weaponDataList.Count != 0)
            {
                onEndWeapon();
            }

            weaponDataList.Add(new List<WeaponProperty>());
        }
        else
        {
            parseWeaponLine(ref line);
        }
    }

    /// <summary>
    /// There is no per-weapon state to flush, because levels go straight into their row.
    /// </summary>
    static void onEndWeapon()
    {
    }

    static void parseWeaponLine(ref string line)
    {
        WeaponProperty data = new WeaponProperty();
        // A data line before any header line indexes -1 and throws.
        weaponDataList[weaponDataList.Count - 1].Add(data);

        // Eight fields: amounts as int, then magazineSize, damage, damgeRadius, attackRange, rate,
        // accuracy and controlTime as floats.
        string[] splitedStr = line.Split(new char[] { '#' });
        data.amounts = int.Parse(splitedStr[0]);
        data.magazineSize = DataParser.parseFloat(splitedStr[1]);
        data.damage = DataParser.parseFloat(splitedStr[2]);
        data.damgeRadius = DataParser.parseFloat(splitedStr[3]);
        data.attackRange = DataParser.parseFloat(splitedStr[4]);
        data.rate = DataParser.parseFloat(splitedStr[5]);
        data.accuracy = DataParser.parseFloat(splitedStr[6]);
        data.controlTime = DataParser.parseFloat(splitedStr[7]);
    }
}
