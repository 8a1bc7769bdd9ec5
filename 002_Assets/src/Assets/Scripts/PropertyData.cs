/*
 * Holds the balance tables for zombies, cars, guns and rockets as static data, and the static
 * constructor fills each with built-in defaults. Each table can be swapped once, lazily, for
 * parsed data: the first getter call for a category runs its init method. That method marks the
 * category done and, only when GameController.isParseData is true, replaces the table with
 * non-empty DataParser output. Getters index the tables by type and level. The "all property"
 * getters build a new object whose fields come from different level columns, so each stat can sit
 * at its own level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropertyData
{
    /// <summary>
    /// Indexed as [type][type2]. The default data has three types, with three groups in types 0 and
    /// 1 and a single group in type 2.
    /// </summary>
    private static List<ZombiePropertyGroup>[] zombiePropretyGroupList;

    /// <summary>
    /// Each flag is set on the first call for its category, whether or not parsing happens or
    /// succeeds. So parsing is tried at most once per category, and a later change to
    /// GameController.isParseData has no effect on that category.
    /// </summary>
    private static bool isZombieInit = false;
    private static bool isCarInit = false;
    private static bool isGunInit = false;
    private static bool isRocketInit = false;

    /// <summary>
    /// car[type, level]
    /// </summary>
    private static CarProperty[,] carPropertyList;
    /// <summary>
    /// gun[type, level]
    /// </summary>
    private static WeaponProperty[,] gunPropertyList;
    /// <summary>
    /// rocket[type, level]
    /// </summary>
    public static WeaponProperty[,] rocketPropertyList;

    /// <summary>
    /// Runs before the first use of the class, so every table holds defaults before any init method
    /// can replace it.
    /// </summary>
    static PropertyData()
    {
        // Three zombie types, one list of groups for each type.
        List<ZombiePropertyGroup>[] newZombiePropretyGroupList = new List<ZombiePropertyGroup>[3];
        List<ZombiePropertyGroup> zombiePropretyGroupList1 = new List<ZombiePropertyGroup>();
        // Each group pairs four ZombieProperty entries with the int array {10, 20, 30, 40}. How a
        // level picks among the entries is decided by ZombiePropertyGroup.
        zombiePropretyGroupList1.Add(new ZombiePropertyGroup(new ZombieProperty[] { new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) })},
            new int[] { 10, 20, 30, 40 }));
        zombiePropretyGroupList1.Add(new ZombiePropertyGroup(new ZombieProperty[] { new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) })},
            new int[] { 10, 20, 30, 40}));
        zombiePropretyGroupList1.Add(new ZombiePropertyGroup(new ZombieProperty[] { new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) })},
            new int[] { 10, 20, 30, 40 }));
        // Type 0 gets three identical groups.
        newZombiePropretyGroupList[0] = zombiePropretyGroupList1;
        List<ZombiePropertyGroup> zombiePropretyGroupList2 = new List<ZombiePropertyGroup>();
        zombiePropretyGroupList2.Add(new ZombiePropertyGroup(new ZombieProperty[] { new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) })},
            new int[] { 10, 20, 30, 40}));
        zombiePropretyGroupList2.Add(new ZombiePropertyGroup(new ZombieProperty[] { new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) })},
            new int[] { 10, 20, 30, 40}));
        zombiePropretyGroupList2.Add(new ZombiePropertyGroup(new ZombieProperty[] { new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) })},
            new int[] { 10, 20, 30, 40}));
        // Type 1 also gets three identical groups.
        newZombiePropretyGroupList[1] = zombiePropretyGroupList2;
        List<ZombiePropertyGroup> zombiePropretyGroupList3 = new List<ZombiePropertyGroup>();
        zombiePropretyGroupList3.Add(new ZombiePropertyGroup(new ZombieProperty[] { new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(2, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) }),
            new ZombieProperty(3, 1.0f, 2.0f, 0.5f, new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f }, new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) })},
            new int[] { 10, 20, 30, 40 }));
        // Type 2 gets only one group, so the level-based getter clamps any larger type2 to index 0
        // for this type.
        newZombiePropretyGroupList[2] = zombiePropretyGroupList3;
        
        // The field is assigned only after the whole array is built, so it never points at a
        // partly filled array.
        zombiePropretyGroupList = newZombiePropretyGroupList;

        // Five car types by six levels. In each row, columns 0 and 1 are equal and the first
        // argument rises by 100 per column after that. For example, row 2 reads 130, 130, 230,
        // 330, 430, 530. Valid level indexes are 0 to 5.
        carPropertyList = new CarProperty[,] {
            {
                new CarProperty(100, 1, 2, 3), 
                new CarProperty(100, 1, 2, 3),
                new CarProperty(200, 2, 2, 3),
                new CarProperty(300, 3, 2, 3),
                new CarProperty(400, 4, 2, 3),
                new CarProperty(500, 5, 2, 3)
            },
            {
                new CarProperty(120, 1, 2, 3), 
                new CarProperty(120, 1, 2, 3),
                new CarProperty(220, 2, 2, 3),
                new CarProperty(320, 3, 2, 3),
                new CarProperty(420, 4, 2, 3),
                new CarProperty(520, 5, 2, 3)
            },
            {
                new CarProperty(130, 1, 2, 4), 
                new CarProperty(130, 1, 2, 4),
                new CarProperty(230, 2, 2, 4),
                new CarProperty(330, 3, 2, 4),
                new CarProperty(430, 4, 2, 4),
                new CarProperty(530, 5, 2, 4)
            },
            {
                new CarProperty(140, 1, 2, 5), 
                new CarProperty(140, 1, 2, 5),
                new CarProperty(240, 2, 2, 5),
                new CarProperty(340, 3, 2, 5),
                new CarProperty(440, 4, 2, 5),
                new CarProperty(540, 5, 2, 5)
            },
            {
                new CarProperty(150, 1, 2, 10), 
                new CarProperty(150, 1, 2, 10),
                new CarProperty(250, 2, 2, 10),
                new CarProperty(350, 3, 2, 10),
                new CarProperty(450, 4, 2, 10),
                new CarProperty(550, 5, 2, 10)
           }
        };

        // Five gun types by six levels, and every default entry is identical. Until parsed data
        // replaces this table, gun index and level give the same values.
        gunPropertyList = new WeaponProperty[,] { 
        {
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0)
        },
        {
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0)
        },
        {
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0)
        },
        {
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0)
        },
        {
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0), 
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0),
            new WeaponProperty(0, 100, 1, 0, 0, 0.2f, 10, 0)
        }};

        // Five rocket types by six levels. In each row, the first argument repeats in columns 0
        // and 1 and then grows by 1 per column; row 0 reads 10, 10, 11, 12, 13, 14. This field is
        // public, so code that reads it directly skips initRocket and sees the defaults unless a
        // getter has already run the swap.
        rocketPropertyList = new WeaponProperty[,] { 
        {
            new WeaponProperty(10, 0, 5, 5, 0, 1, 0, 0), 
            new WeaponProperty(10, 0, 5, 5, 0, 1, 0, 0), 
            new WeaponProperty(11, 0, 5, 5, 0, 1, 0, 0),
            new WeaponProperty(12, 0, 5, 5, 0, 1, 0, 0),
            new WeaponProperty(13, 0, 5, 5, 0, 1, 0, 0),
            new WeaponProperty(14, 0, 5, 5, 0, 1, 0, 0)
        },
        {
            new WeaponProperty(11, 5, 10, 0, 8, 0, 0, 0), 
            new WeaponProperty(11, 5, 10, 0, 8, 0, 0, 0), 
            new WeaponProperty(12, 5, 10, 0, 8, 0, 0, 0),
            new WeaponProperty(13, 5, 10, 0, 8, 0, 0, 0),
            new WeaponProperty(14, 5, 10, 0, 8, 0, 0, 0),
            new WeaponProperty(15, 5, 10, 0, 8, 0, 0, 0)
        },
        {
            new WeaponProperty(12, 0, 10, 0, 10, 0, 0, 2), 
            new WeaponProperty(12, 0, 10, 0, 10, 0, 0, 2), 
            new WeaponProperty(13, 0, 10, 0, 10, 0, 0, 2),
            new WeaponProperty(14, 0, 10, 0, 10, 0, 0, 2),
            new WeaponProperty(15, 0, 10, 0, 10, 0, 0, 2),
            new WeaponProperty(16, 0, 10, 0, 10, 0, 0, 2)
        },
        {
            new WeaponProperty(13, 5, 20, 1, 0, 0, 0, 0), 
            new WeaponProperty(13, 5, 20, 1, 0, 0, 0, 0), 
            new WeaponProperty(14, 5, 20, 1, 0, 0, 0, 0),
            new WeaponProperty(15, 5, 20, 1, 0, 0, 0, 0),
            new WeaponProperty(16, 5, 20, 1, 0, 0, 0, 0),
            new WeaponProperty(17, 5, 20, 1, 0, 0, 0, 0)
        },
        {
            new WeaponProperty(14, 0, 10, 10, 0, 0, 0, 2), 
            new WeaponProperty(14, 0, 10, 10, 0, 0, 0, 2), 
            new WeaponProperty(15, 0, 10, 10, 0, 0, 0, 2),
            new WeaponProperty(16, 0, 10, 10, 0, 0, 0, 2),
            new WeaponProperty(17, 0, 10, 10, 0, 0, 0, 2),
            new WeaponProperty(18, 0, 10, 10, 0, 0, 0, 2)
        }};
    }

    private static void initZombie()
    {
        // Skips all work after the first call, including calls where nothing was parsed.
        if (isZombieInit) return;
        // The flag is set before parsing, so a null or empty parse result still counts as done and
        // the defaults stay for the rest of the run.
        isZombieInit = true;

        // With parsing turned off, the defaults from the static constructor are kept.
        if (!GameController.isParseData) return;

        List<ZombiePropertyGroup>[] newzombiePropretyGroupList = DataParser.parseZombie();
        // Only the outer array is checked. A null or zero-length result keeps the current table,
        // but empty inner lists are accepted as they are.
        if (newzombiePropretyGroupList != null && newzombiePropretyGroupList.Length != 0)
        {
            zombiePropretyGroupList = newzombiePropretyGroupList;
        }
    }

    /// <summary>
    /// 根据僵尸等级获得僵尸的属性
    /// </summary>
    public static ZombieProperty getZombieProperty(int type, int type2, int zombieLevel)
    {
        // Must run before indexing so that the parsed table, if any, is the one read.
        initZombie();

        // Nothing is bounds-checked here. An out-of-range type throws from the array, and an
        // out-of-range type2 throws from the List.
        return zombiePropretyGroupList[type][type2].getPropertyByZombieLevel(zombieLevel);
    }

    /// <summary>
    /// 根据关卡等级获得僵尸的属性
    /// </summary>
    public static ZombieProperty getZombieProperty(int type, int type2)
    {
        initZombie();

        // The level comes from the player's career progress and is passed to getPropertyByLevel.
        int level = GameController.getCareerLevel();
        // Only the upper bound is clamped. With the default data, type 2 has one group, so type2 =
        // 5 becomes 0. A negative type2 or an out-of-range type still throws.
        if (type2 > zombiePropretyGroupList[type].Count - 1) type2 = zombiePropretyGroupList[type].Count - 1;

        return zombiePropretyGroupList[type][type2].getPropertyByLevel(level);
    }

    private static void initCar()
    {
        // Same once-only pattern as initZombie: the flag is set even if no parsed table is used.
        if (isCarInit) return;
        isCarInit = true;

        if (!GameController.isParseData) return;

        CarProperty[,] newcarPropertyList = DataParser.parseCar();
        // Both dimensions must be non-zero, so a table with rows but no level columns is rejected
        // and the defaults stay.
        if (newcarPropertyList != null && newcarPropertyList.GetLength(0) != 0 && newcarPropertyList.GetLength(1) != 0)
        {
            carPropertyList = newcarPropertyList;
        }
    }

    private static void initGun()
    {
        // Once-only guard. Later calls return at once and keep whatever table is in place.
        if (isGunInit) return;
        isGunInit = true;

        if (!GameController.isParseData) return;

        WeaponProperty[,] newgunPropertyList = DataParser.parseGun();
        // Accepts the parsed gun table only if it is non-null with at least one type and one
        // level.
        if (newgunPropertyList != null && newgunPropertyList.GetLength(0) != 0 && newgunPropertyList.GetLength(1) != 0)
        {
            gunPropertyList = newgunPropertyList;
        }
    }

    private static void initRocket()
    {
        // Once-only guard for the rocket table, set before any parsing.
        if (isRocketInit) return;
        isRocketInit = true;

        if (!GameController.isParseData) return;

        WeaponProperty[,] newrocketPropertyList = DataParser.parseRocket();
        // An empty or null parse result leaves the default rocket table in place.
        if (newrocketPropertyList != null && newrocketPropertyList.GetLength(0) != 0 && newrocketPropertyList.GetLength(1) != 0)
        {
            rocketPropertyList = newrocketPropertyList;
        }
    }

    /// <summary>
    /// 获得car全部属性
    /// </summary>
    public static CarProperty getAllCarProperty(int carIndex, int[] levelList)
    {
        // Runs the one-time car swap before reading.
        initCar();
        // levelList must hold at least two entries and is not bounds-checked. levelList[0] selects
        // the column for health, H_health and H_weight, and levelList[1] selects the column for
        // warnigRange. H_damage and speedUpAmounts are always read from column 0, whatever the
        // levels. For example, carIndex 2 with levelList {3, 1} reads column 3 for the first group
        // and column 1 for warnigRange.
        return new CarProperty(carPropertyList[carIndex, levelList[0]].health, carPropertyList[carIndex, 0].H_damage,
            carPropertyList[carIndex, levelList[0]].H_health, carPropertyList[carIndex, levelList[0]].H_weight,
            carPropertyList[carIndex, levelList[1]].warnigRange, carPropertyList[carIndex, 0].speedUpAmounts);
    }

    /// <summary>
    /// Combines per-stat gun levels into one WeaponProperty after the one-time gun swap.
    /// </summary>
    public static WeaponProperty getAllGunProperty(int gunIndex, int[] levelList)
    {
        initGun();
        return getAllWeaponProperty(gunPropertyList, gunIndex, levelList);
    }

    /// <summary>
    /// Same combination for rockets. It reads the field after initRocket, so parsed data is used
    /// when available.
    /// </summary>
    public static WeaponProperty getAllRocketProperty(int rocketIndex, int[] levelList)
    {
        initRocket();
        return getAllWeaponProperty(rocketPropertyList, rocketIndex, levelList);
    }

    /// <summary>
    /// levelList needs eight entries, one column index per stat, in the order of the constructor
    /// arguments below. Indexes are not checked, so a short list or an out-of-range level throws.
    /// For example, levelList {2, 0, 0, 0, 0, 0, 0, 0} takes amounts from column 2 and every other
    /// stat from column 0.
    /// </summary>
    private static WeaponProperty getAllWeaponProperty(WeaponProperty[,] weaponPropertyList, int weaponIndex, int[] levelList)
    {
        return new WeaponProperty(
            weaponPropertyList[weaponIndex, levelList[0]].amounts,
            weaponPropertyList[weaponIndex, levelList[1]].magazineSize,
            weaponPropertyList[weaponIndex, levelList[2]].damage,
            weaponPropertyList[weaponIndex, levelList[3]].damgeRadius,
            weaponPropertyList[weaponIndex, levelList[4]].attackRange,
            weaponPropertyList[weaponIndex, levelList[5]].rate,
            weaponPropertyList[weaponIndex, levelList[6]].accuracy,
            weaponPropertyList[weaponIndex, levelList[7]].controlTime);
    }

    /// <summary>
    /// 获取某一等级的车辆属性
    /// </summary>
    public static CarProperty getCarProperty(int carIndex, int levelIndex)
    {
        initCar();
        // Unlike getAllCarProperty, this returns null instead of throwing, so callers must handle
        // null. With the default 5x6 table, carIndex 5 or levelIndex 6 gives null.
        if (carIndex < 0 || carIndex >= carPropertyList.GetLength(0)) return null;
        // The level bound is the column count of whichever table is in place, so it follows parsed
        // data if that has a different number of levels.
        if (levelIndex < 0 || levelIndex >= carPropertyList.GetLength(1)) return null;
        return carPropertyList[carIndex, levelIndex];
    }

    public static WeaponProperty getGunProperty(int gunIndex, int levelIndex)
    {
        initGun();
        // An out-of-range gun type returns null rather than throwing.
        if (gunIndex < 0 || gunIndex >= gunPropertyList.GetLength(0)) return null;
        // An out-of-range level also returns null. With the defaults, valid levels are 0 to 5.
        if (levelIndex < 0 || levelIndex >= gunPropertyList.GetLength(1)) return null;

        // The stored entry itself is returned, not a new object as in getAllGunProperty.
        return gunPropertyList[gunIndex, levelIndex];
    }

    public static WeaponProperty getRocketProperty(int rocketIndex, int levelIndex)
    {
        initRocket();
        // Bounds come from the current rocket table after initRocket, whether it holds defaults or
        // parsed data.
        if (rocketIndex < 0 || rocketIndex >= rocketPropertyList.GetLength(0)) return null;
        if (levelIndex < 0 || levelIndex >= rocketPropertyList.GetLength(1)) return null;

        // Returns the table's own entry for that rocket and level.
        return rocketPropertyList[rocketIndex, levelIndex];
    }
}
