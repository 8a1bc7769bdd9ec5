using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each per-creator array here is read with the same creator index.
/// </summary>
public class ZombieWaveData{
    public int creatorCount;
    public int[] creatorIdList;
    /// <summary>
    /// When the creator should be unlocked.
    /// </summary>
    public float[] startTimeList;
    /// <summary>
    /// The type of zombie creator want to create
    /// </summary>
    public int[] zombieTypeList;
    /// <summary>
    /// When the main zombie type definitely unspecified,
    /// You can add random sub types.
    /// </summary>
    public List<float>[] subZombieProbabilityList;
    /// <summary>
    /// The amout of zombie care wanted to create.
    /// </summary>
    public int[] amountsList;
    /// <summary>
    /// When this specific creator supposed to have all zombie created.
    /// </summary>
    public float[] totalCreateTimeList;
    public ZombieWaveData(){}
    public ZombieWaveData(float[] _startTimeList,int[] _zombieTypeList,List<float>[] _subZombieProbabilityList,int[] _amountsList,float[] _totalCreateTimeList){
        startTimeList=_startTimeList;
        zombieTypeList=_zombieTypeList;
        subZombieProbabilityList=_subZombieProbabilityList;
        amountsList=_amountsList;
        totalCreateTimeList=_totalCreateTimeList;
        // creatorCount comes from amountsList, and the other arrays are checked against it; a null
        // array throws NullReferenceException.
        creatorCount=amountsList.Length;
        // A length mismatch is only logged, and the object is still built.
        // subZombieProbabilityList and creatorIdList are not checked.
        if(creatorCount!=startTimeList.Length||creatorCount!=zombieTypeList.Length||creatorCount!=totalCreateTimeList.Length){
            Debug.LogError("creator count in wave not fit");
        }
    }
}

public class ZombieLevelData{
    /// <summary>
    /// The how many seconds after the level start. Zombie waves begin to create.
    /// </summary>
    public float[] waveStartTimeList;
    public ZombieWaveData[] waveDataList;
    public int[] levelTaskIndexList=new int[]{
        11,5
    };
    public float[] levelTaskConditionList=new float[]{
        0,20
    };
    public int canLookDirectionCount=1;
    public int[] presetCountList=new int[]{
        10,4,6
    };
    public ZombieLevelData(){}
    public ZombieLevelData(float[] _waveStartTimeList,ZombieWaveData[] _waveDataList){
        waveStartTimeList=_waveStartTimeList;
        waveDataList=_waveDataList;
        // Wave start times and wave data are paired by index; a mismatch is only logged.
        if(waveStartTimeList.Length!=waveDataList.Length){
            Debug.LogError("wave list count not fit."+waveStartTimeList.Length+" | "+waveDataList.Length);
        }
    }
}
