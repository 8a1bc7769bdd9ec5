/*
 * Holds the highway's zombie, career-level and endless-section tables as static data, with
 * built-in defaults. initZombie and initLevel each try once per process to swap in tables from
 * DataParser when GameController.isParseData is set. They keep the defaults if parsing returns
 * null or an empty array. getLevelData and getZombieProperty run that lazy init first, and every
 * getter clamps its index into range, so an out-of-range level, type or stage returns the nearest
 * end entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class H_Data
{
    /// <summary>
    /// These flags are set before the isParseData check, so parsing is tried at most once, even
    /// when it is switched off or returns nothing.
    /// </summary>
    static bool isZombieInit = false;
    static bool isLevelInit = false;

    /// <summary>
    /// The default zombie groups, one per type index. Each pairs four property sets with a
    /// four-entry int array, and getZombieProperty asks the group to choose a set by career level
    /// or by zombie level.
    /// </summary>
    static H_ZombiePropertyGroup[] zombieGroupDataList = new H_ZombiePropertyGroup[]
    {
        new H_ZombiePropertyGroup(new H_ZombieProperty[]
            {
               new H_ZombieProperty(6,0.2f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(6,0.2f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(6,0.2f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(6,0.2f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
            },new int[]{10,20,30,40}),
        new H_ZombiePropertyGroup(new H_ZombieProperty[]
            {
                new H_ZombieProperty(10,0.3f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(10,0.3f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(10,0.3f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(10,0.3f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
            },new int[]{10,20,30,40}),
        new H_ZombiePropertyGroup(new H_ZombieProperty[]
            {
                new H_ZombieProperty(16,0.4f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(16,0.4f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(16,0.4f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
                ,
                new H_ZombieProperty(16,0.4f,0.5f,new float[]{0.5f,0.2f,0.1f,0.1f,0.1f},
                    new Vector2[]{new Vector2(2,5),new Vector2(2,5),
                        new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)})
            },new int[]{10,20,30,40}),
    };

    /// <summary>
    /// The default career levels, each made of three sections plus an int array and a float array
    /// passed to H_LevelData. Parsed level data replaces the whole array when it is available.
    /// </summary>
    static H_LevelData[] levelList = new H_LevelData[]
    {
        new H_LevelData(new H_SectionData[]
        {
            new H_SectionData(800,100,new Vector2(30,40),new float[]{0.5f,0.3f,0.2f},
                new Vector2(100,110),new Vector2(70,80),
                new float[]{0.5f,0.3f,0.2f},new Vector2(100,110),30),
                
            new H_SectionData(800,100,new Vector2(20,30),new float[]{0.5f,0.3f,0.2f},
                new Vector2(60,70),new Vector2(50,60),
                new float[]{0.5f,0.3f,0.2f},new Vector2(50,60),40),

            new H_SectionData(800,100,new Vector2(20,25),new float[]{0.5f,0.3f,0.2f},
	            new Vector2(40,50),new Vector2(30,40),
	            new float[]{0.5f,0.3f,0.2f},new Vector2(30,40),50),
        },new int[]{0,3},new float[]{200,30}),

        new H_LevelData(new H_SectionData[]
        {
            new H_SectionData(800,100,new Vector2(30,40),new float[]{0.5f,0.3f,0.2f},
                new Vector2(100,110),new Vector2(70,80),
                new float[]{0.5f,0.3f,0.2f},new Vector2(100,110),30),
                
            new H_SectionData(800,100,new Vector2(20,30),new float[]{0.5f,0.3f,0.2f},
                new Vector2(60,70),new Vector2(50,60),
                new float[]{0.5f,0.3f,0.2f},new Vector2(50,60),40),

            new H_SectionData(800,100,new Vector2(20,25),new float[]{0.5f,0.3f,0.2f},
                new Vector2(40,50),new Vector2(30,40),
                new float[]{0.5f,0.3f,0.2f},new Vector2(30,40),50),
        },new int[]{0,3},new float[]{200,30}),
    };

    /// <summary>
    /// Endless sections per stage. The field is public and static, and only one stage list is built
    /// in, so getEndlessSections returns that list for every stage.
    /// </summary>
    public static List<H_SectionData>[] endless_DataList = new List<H_SectionData>[]
    {
        new List<H_SectionData>()
        {
            new H_SectionData(1000,200,new Vector2(20,30),new float[]{1,0,0},
                new Vector2(70,90),new Vector2(60,70),
                new float[]{0,0,0},new Vector2(100,110),30),

            new H_SectionData(1000,200,new Vector2(20,25),new float[]{0.5f,0.5f,0},
                new Vector2(50,60),new Vector2(40,50),
                new float[]{1,0,0},new Vector2(300,350),35),

            new H_SectionData(1000,200,new Vector2(18,25),new float[]{0.5f,0.2f,0.3f},
                new Vector2(40,45),new Vector2(30,40),
                new float[]{0.5f,0.3f,0.2f},new Vector2(150,200),40),
        }
    };

    /// <summary>
    /// The controller's Awake calls this up front. A parsed array replaces the defaults only when
    /// it isn't empty.
    /// </summary>
    public static void initZombie()
    {
        if (isZombieInit)
            return;
        isZombieInit = true;

        if (!GameController.isParseData)
            return;

        H_ZombiePropertyGroup[] _data = DataParser.parseH_Zombie();
        if (_data != null && _data.Length > 0)
        {
            zombieGroupDataList = _data;
        }
    }
    /// <summary>
    /// Follows the same once-only pattern as initZombie, but is private and run lazily by
    /// getLevelData.
    /// </summary>
    static void initLevel()
    {
        if (isLevelInit)
            return;
        isLevelInit = true;

        if (!GameController.isParseData)
            return;

        H_LevelData[] _data = DataParser.parseH_Level();
        if (_data != null && _data.Length > 0)
        {
            levelList = _data;
        }
    }

    public static H_LevelData getLevelData(int level)
    {
        initLevel();
        // With the two built-in levels, level 5 returns level 1 and -1 returns level 0. The init
        // guard never installs an empty array, so Length - 1 stays at least 0.
        level = Mathf.Clamp(level, 0, levelList.Length - 1);
        return levelList[level];
    }

    /// <summary>
    /// Picks the group by the clamped type, then the set for the current career level.
    /// </summary>
    public static H_ZombieProperty getZombieProperty(int type)
    {
        initZombie();
        type = Mathf.Clamp(type, 0, zombieGroupDataList.Length - 1);
        return zombieGroupDataList[type].getPropertyByLevel(GameController.getCareerLevel());
    }
    /// <summary>
    /// Uses the same group lookup, but the set is chosen by the given stage index instead of the
    /// career level.
    /// </summary>
    public static H_ZombieProperty getZombieProperty(int type, int stageIndex)
    {
        initZombie();
        type = Mathf.Clamp(type, 0, zombieGroupDataList.Length - 1);
        return zombieGroupDataList[type].getPropertyByZombieLevel(stageIndex);
    }
    /// <summary>
    /// Runs no init and returns the shared list itself, so any change a caller makes shows up in
    /// later calls.
    /// </summary>
    public static List<H_SectionData> getEndlessSections(int stage)
    {
        stage = Mathf.Clamp(stage, 0, endless_DataList.Length - 1);
        return endless_DataList[stage];
    }
}
