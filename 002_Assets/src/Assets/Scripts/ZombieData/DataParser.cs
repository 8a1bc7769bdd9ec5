/*
 * Provides the shared loader and field helpers for all data tables. parseText loads a named table
 * from a .txt file or a Resources text asset and passes each line that passes isLineValideData to
 * a per-table callback. The table parsers keep their own state between those calls. The parseX
 * wrappers bind each table parser to its file name. The remaining helpers parse the notations the
 * tables use: floats with an optional 'f' suffix, "{a,b}" arrays, "(x,y)" vectors and lists of
 * vectors, and conversion of nested lists into a rectangular array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class DataParser
{
    /// <summary>
    /// Folder used on non-Android platforms when file-stream parsing is on. The names below are
    /// base names: getPath adds "/" and ".txt", and the Resources branch adds the "ZombieData/"
    /// prefix.
    /// </summary>
    public const string dataWindowsPath = @"C:/Users/pc/Desktop/ZombieData";
    public const string levelFileName = "Zombie3D_Level";
    public const string carFileName = "Zombie3D_Car";
    public const string gunFileName = "Zombie3D_Gun";
    public const string rocketFileName = "Zombie3D_Rocket";
    public const string zombieFileName = "Zombie3D_Zombie";
    public const string othersFileName = "Zombie3D_Others";

    public const string H_levelFileName = "Zombie3DH_Level";
    public const string H_zombieFileName = "Zombie3DH_Zombie";

    //无尽
    public const string Endless_HighwayFileName = "Zombie3DEndless_Highway";
    public const string Endless_GunnerFileName = "Zombie3DEndless_Gunner";

    /// <summary>
    /// Receives each accepted line in file order; the table parsers keep their own state between
    /// calls.
    /// </summary>
    public delegate void DeserializeLineEvent(string line);

    private static string getPath(string fileName)
    {
        string path;
        // On Android the table is read from persistentDataPath, elsewhere from dataWindowsPath;
        // both paths add the .txt extension.
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/" + fileName + ".txt";
        }
        else
        {
            path = dataWindowsPath + "/" + fileName + ".txt";
        }
        return path;
    }

    public static void parseText(string fileName, DeserializeLineEvent deserializeEvent)
    {
        // This flag picks the source: a loose .txt file on disk, otherwise a TextAsset bundled
        // under Resources/ZombieData.
        if (GameController.isParseFromFileStream)
        {
            fileName = getPath(fileName);

            Debug.Log("parse start at:" + fileName);
            StreamReader sr;
            // When the file is missing, the callback never runs, so the caller's closing flush
            // sees no data. On Android an empty file is created at that path before returning.
            if (!File.Exists(fileName))
            {
                Debug.LogError("no file:" + fileName);
                if (Application.platform == RuntimePlatform.Android)
                {
                    File.CreateText(fileName).Close();
                }
                return;
            }
            sr = new StreamReader(fileName);

            string line;
            // The using block disposes the reader once the loop ends, including when a callback
            // throws.
            using (sr)
            while ((line = sr.ReadLine()) != null)
            {
                if (deserializeEvent != null && isLineValideData(ref line))
                {
                    deserializeEvent(line);
                }
            }
            Debug.Log("parse over!!!");
        }
        else
        {
            fileName = "ZombieData/" + fileName;

            if (GameController.isLog)
            {
                Debug.Log("parse start at:" + fileName);
            }

            // Resources.Load takes the path without extension; a missing or non-text asset gives
            // null here.
            TextAsset textAsset = Resources.Load(fileName) as TextAsset;
            if (textAsset == null)
            {
                Debug.LogError("no " + fileName + " in resouces folder");
                return;
            }
            // Splitting on '\n' alone leaves a trailing '\r' on lines of a Windows-style file. A
            // line that is only "\r" fails isLineValideData, and longer lines carry the '\r' into
            // their last field.
            string[] lines = splitText2Lines(textAsset.text);
            for (int i = 0; i < lines.Length; i++)
            {
                if (deserializeEvent != null && isLineValideData(ref lines[i]))
                {
                    deserializeEvent(lines[i]);
                }
            }
            if (GameController.isLog)
            {
                Debug.Log("parse over!!!");
            }
        }
    }

    private static bool isLineValideData(ref string line)
    {
        // Any line of three or more characters is accepted, even if all blank. A line of one or
        // two characters is accepted only if some character is not a space, tab, '\r' or '\n'. For
        // example, "\r" and " \r" are dropped and "7" is kept.
        if (line == null || line.Length == 0)
        {
            return false;
        }

        if (line.Length >= 3)
        {
            return true;
        }
        else
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] != ' ' && line[i] != '\n' && line[i] != '\t' && line[i] != '\r')
                {
                    return true;
                }
            }
        }
        return false;
    }

    //====================================================================================
    public static ZombieLevelData[] parseLevel()
    {
        return LevelDataParser.parse(levelFileName);
    }

    public static CarProperty[,] parseCar()
    {
        return CarDataParser.parse(carFileName);
    }

    public static WeaponProperty[,] parseGun()
    {
        // Guns and rockets share one parser; the second argument is the header keyword that opens
        // each weapon's row.
        return WeaponDataParser.parse(gunFileName, "gun");
    }

    public static WeaponProperty[,] parseRocket()
    {
        return WeaponDataParser.parse(rocketFileName, "rocket");
    }

    public static List<ZombiePropertyGroup>[] parseZombie()
    {
        return ZombieDataParser.parse(zombieFileName);
    }

    public static void parseOthers()
    {
        OthersDataParser.parse(othersFileName);
    }

    public static H_LevelData[] parseH_Level()
    {
        return H_LevelDataParser.parse(H_levelFileName);
    }

    public static H_ZombiePropertyGroup[] parseH_Zombie()
    {
        return H_ZombieDataParser.parse(H_zombieFileName);
    }

    public static void parseEndless_Highway()
    {
        Endless_HighwayDataParser.parse(Endless_HighwayFileName);
    }

    public static void parseEndless_Gunner()
    {
        Endless_GunnerDataParser.parse(Endless_GunnerFileName);
    }

    //====================================================================================

    private static string[] splitText2Lines(string text)
    {
        return text.Split('\n');
    }

    public static float[] parseFloatArray(string str)
    {
        //去掉前面的space
        int spaceCount = 0;
        // Only leading spaces are counted and removed, not tabs.
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == ' ')
            {
                spaceCount++;
            }
            else
            {
                break;
            }
        }
        if (spaceCount != 0)
        {
            str = str.Substring(spaceCount);
        }

        // For example, "{1, 2.5f,3}" splits into "", "1", " 2.5f", "3", "" and gives [1, 2.5, 3].
        string[] splitedStr = str.Split(new char[] { '{', ',', '}' });
        List<float> data = new List<float>();
        for (int i = 0; i < splitedStr.Length; i++)
        {
            if (splitedStr[i].Length != 0)
            {
                // A lone blank or control character, such as a '\r' after the closing brace, is
                // skipped instead of parsed.
                if (splitedStr[i].Length == 1 && splitedStr[i][0] <= ' ')
                {
                    continue;
                }
                data.Add(parseFloat(splitedStr[i]));
            }
        }
        return data.ToArray();
    }

    public static int[] parseIntArray(string str)
    {
        //去掉前面的space
        int spaceCount = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == ' ')
            {
                spaceCount++;
            }
            else
            {
                break;
            }
        }
        if (spaceCount != 0)
        {
            str = str.Substring(spaceCount);
        }

        // Same splitting as parseFloatArray, but each piece goes to int.Parse, so a trailing 'f'
        // is not accepted here.
        string[] splitedStr = str.Split(new char[] { '{', ',', '}' });
        List<int> data = new List<int>();
        for (int i = 0; i < splitedStr.Length; i++)
        {
            if (splitedStr[i].Length != 0)
            {
                if (splitedStr[i].Length == 1 && splitedStr[i][0] <= ' ')
                {
                    continue;
                }
                data.Add(int.Parse(splitedStr[i]));
            }
        }
        return data.ToArray();
    }

    public static Vector2 parseVec2(string str)
    {
        // "(1.5,2)" splits into "", "1.5", "2", "" and yields (1.5, 2). The first two numbers are
        // used and any further ones are ignored.
        string[] splitedStr = str.Split(new char[] { '(', ',', ')' });
        List<float> data = new List<float>();
        for (int i = 0; i < splitedStr.Length; i++)
        {
            if (splitedStr[i].Length != 0)
            {
                data.Add(parseFloat(splitedStr[i]));
            }
        }
        return new Vector2(data[0], data[1]);
    }

    public static Vector2[] parseVec2Array(string str)
    {
        // Characters outside parentheses are ignored. Inside them, the text before ',' becomes x
        // and the text before ')' becomes y, so "{(1,2),(3,4)}" yields [(1,2), (3,4)]. tmpData can
        // be reused because Vector2 is a struct and Add stores a copy.
        List<char> tmpCharList = new List<char>();
        List<Vector2> data = new List<Vector2>();
        bool startParse = false;
        Vector2 tmpData = Vector2.zero;
        foreach (char c in str)
        {
            if (startParse)
            {
                if (c == ')')
                {
                    startParse = false;
                    string tmpStr = new string(tmpCharList.ToArray());
                    tmpData.y = parseFloat(tmpStr);
                    tmpCharList.Clear();
                    data.Add(tmpData);
                }
                else if (c == ',')
                {
                    string tmpStr = new string(tmpCharList.ToArray());
                    tmpData.x = parseFloat(tmpStr);
                    tmpCharList.Clear();
                }
                else
                {
                    tmpCharList.Add(c);
                }
            }
            else
            {
                if (c == '(')
                {
                    startParse = true;
                }
            }
        }
        return data.ToArray();
    }

    //=========================================================================
    public static T[,] convert2DList2Array<T>(List<List<T>> twoDList)
    {
        // The column count comes from the first row: [[a,b],[c,d]] gives a 2x2 array, and an empty
        // outer list gives 0x0. Every later row needs at least that many items, and items beyond
        // that count are dropped.
        T[,] data = new T[twoDList.Count, twoDList.Count > 0 ? twoDList[0].Count : 0];
        for (int i = 0; i < data.GetLength(0); i++)
        {
            for (int j = 0; j < data.GetLength(1); j++)
            {
                data[i, j] = twoDList[i][j];
            }
        }
        return data;
    }

    //=========================================
    public static float parseFloat(string str)
    {
        // Everything from the first 'f' on is cut, so "2.5f" parses as 2.5. The invariant culture
        // keeps '.' as the decimal separator on any device locale.
        int charIndex = str.IndexOf('f');
        if (charIndex >= 0)
        {
            return float.Parse(str.Remove(charIndex), System.Globalization.CultureInfo.InvariantCulture);
        }
        return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
    }
}
