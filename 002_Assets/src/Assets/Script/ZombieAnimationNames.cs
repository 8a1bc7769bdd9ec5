/*
 * Stores the animation clip names as static tables. The properties return a random table entry on
 * every read, so two reads of WALK can differ; ZombieAnimation reads once and stores the result.
 */
using UnityEngine;

/// <summary>
/// 僵尸动画
/// </summary>
public class ZombieAnimationNames {

    public static string[] WALKs = { "walk", "walk2", "walk3" };
    public static string[] DIEs = { "die", "die2" };
    public static string[] ATTACKs = { "attack", "attack2" };
    public static string[] GET_BULLETs = {"shanduo","shanduo2"};
    public static string[] IDLEs = { "idle", "idle2" };
    public static string ANGRY = "baofa";
    public static string RUN = "run";

    public static string H_CATCH = "h_zhuache";
    public static string H_JUMP = "h_qitiao";
    public static string H_CATCH_IDLE = "h_zhuachekongxian";
    public static string H_SHAKE = "h_yaoche";
    public static string H_RUB_LEFT = "h_pengzhuang2";
    public static string H_RUB_RIGHT = "h_pengzhuang";
    public static string H_RUB_DIE_LEFT = "h_guasi";
    public static string H_RUB_DIE_RIGHT = "h_guasi2";
    public static string H_COLLISON_CAR = "die";
    public static string H_SHOOT_DIE = "die2";
    public static string H_SHOOT_DIE2 = "die";

    public static string H_FAIL_CATCH = "pukong";


    public static string WALK
    {
        get { return getRandomStr(WALKs); }
    }

    public static string DIE
    {
        get { return getRandomStr(DIEs); }
    }

    public static string ATTACK
    {
        get { return getRandomStr(ATTACKs); }
    }

    public static string GET_BULLET
    {
        get { return getRandomStr(GET_BULLETs); }
    }

    public static string IDLE
    {
        get { return getRandomStr(IDLEs); }
    }

    /// <summary>
    /// Reads the same table as IDLE.
    /// </summary>
    public static string H_STAND_IDLE
    {
        get { return getRandomStr(IDLEs); }
    }

    public static string getRandomStr(string[] names)
    {
        // Random.Range with int arguments excludes the upper bound, so each index from 0 to
        // Length-1 is equally likely.
        return names[Random.Range(0, names.Length)];
    }

}
