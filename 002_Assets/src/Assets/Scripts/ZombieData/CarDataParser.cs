/*
 * Reads the car table into a [car, level] grid of CarProperty. A line containing "car" opens a new
 * car row, and every other line longer than one character adds one level's properties to the
 * latest row. convert2DList2Array sizes the columns from the first car's count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class CarDataParser
{
    static List<List<CarProperty>> carDataList = new List<List<CarProperty>>();

    static string carName = "car";

    public static CarProperty[,] parse(string fileName)
    {
        carDataList.Clear();
        DataParser.parseText(fileName, deserialize);

        onEndCar();

        return DataParser.convert2DList2Array(carDataList);
    }

    static void deserialize(string line)
    {
        // Lines of one character or fewer are skipped, for example a lone '\r' left after
        // splitting on '\n'.
        if (line.Length <= 1)
        {
            return;
        }

        if (line.Contains(carName))
        {
            if (carDataList.Count != 0)
            {
                onEndCar();
            }

            carDataList.Add(new List<CarProperty>());
        }
        else
        {
            parseCarLine(ref line);
        }
    }

    /// <summary>
    /// There is no per-car state to flush, because each level goes straight into its row.
    /// </summary>
    static void onEndCar()
    {

    }

    static void parseCarLine(ref string line)
    {
        CarProperty data = new CarProperty();
        // A data line before any car line indexes -1 and throws.
        carDataList[carDataList.Count - 1].Add(data);

        // Six fields: health as float, H_damage and H_health as int, H_weight and warnigRange as
        // float, speedUpAmounts as int.
        string[] splitedStr = line.Split(new char[] { '#' });
        data.health = DataParser.parseFloat(splitedStr[0]);
        data.H_damage = int.Parse(splitedStr[1]);
        data.H_health = int.Parse(splitedStr[2]);
        data.H_weight = DataParser.parseFloat(splitedStr[3]);
        data.warnigRange = DataParser.parseFloat(splitedStr[4]);
        data.speedUpAmounts = int.Parse(splitedStr[5]);
    }
}
