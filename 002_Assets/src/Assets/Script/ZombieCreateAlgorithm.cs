/*
 * Paces one batch of a single zombie type. startCreate splits totalTime into three equal segments
 * carrying 20%, 60% and 20% of the amount, and gives each segment a seconds-per-spawn interval.
 * readyToCreate is polled every frame with deltaTime and returns true on frames that should spawn
 * one zombie. ZombieCreator owns one instance per queued batch and removes it once isCreateOver is
 * true.
 */
using UnityEngine;
/// <summary>
/// 僵尸创造算法对象。
/// 
/// 将一个波次的释放时间分成若干段，每段按权值分配释放数量，
/// readyToCreate 按经过的时间判断当前是否应释放一个僵尸
/// 
/// </summary>
public class ZombieCreateAlgorithm
{

    /// <summary>
    /// 突刺：平滑：结束
    /// </summary>
    private static float[] stepTimeList = {0.333f, 0.333f, 0.333f};

    //权值；剩余量
    private static float[] weightStepList = {0.2f, 0.6f, 0.2f};

    private const int STEP_COUNT = 3;//曲线分成3段

    /// <summary>
    /// Cumulative end time of each segment, in seconds from the batch start.
    /// </summary>
    private float[] realStepTimeList = new float[STEP_COUNT];

    /// <summary>
    /// Seconds between spawns within each segment.
    /// </summary>
    private float[] createRateList = new float[STEP_COUNT];

    /// <summary>
    /// ZombieType 对象类型
    /// </summary>
    public ObjectType objectType;

    /// <summary>
    /// 僵尸取值随机数列表0-N
    /// </summary>
    public float[] type2ProbabilityList;
    
    /// <summary>
    /// 释放僵尸的数量
    /// </summary>
    public int amounts;

    /// <summary>
    /// 已经释放的僵尸数量
    /// </summary>
    public int hasCreateCount = 0;

    /// <summary>
    /// 当前波次释放僵尸的总时间
    /// </summary>
    public float totalTime;

    /// <summary>
    /// 当前波次已经运行的时间
    /// </summary>
    private float totalTimeFlag = 0;

    /// <summary>
    /// 僵尸步伐累积的时间标志
    /// </summary>
    private float stepTimeFlag;

    /// <summary>
    /// 僵尸释放当前步数下标标识
    /// </summary>
    private int stepIndex = 0;

    /// <summary>
    /// 是否正在进行创建
    /// </summary>
    private bool isCreating = false;

    public ZombieCreateAlgorithm(ObjectType t, float[] type2List)
    {
        this.objectType = t;
        this.type2ProbabilityList = type2List;
    }

    /// <summary>
    /// 1.初始化每次的创建数据table，以及全局标志位
    /// 2.释放状态标识调为true
    /// </summary>
    /// <param name="_amounts"></param>
    /// <param name="_totalTime"></param>
    public void startCreate(int _amounts, float _totalTime)
    {
        // A batch already running refuses to restart and keeps its current schedule.
        if (isCreating)
        {
            Debug.LogError("create ing, some error?");
            return;
        }
        amounts = _amounts;
        totalTime = _totalTime;
        // Total time is floored at 1 second.
        if (totalTime <= 1) {
            totalTime = 1;
        }
        // amounts and totalTime are already stored, but isCreating stays false, so isCreateOver is
        // true at once and the creator discards the batch.
        if (amounts < 1)
        {
            Debug.LogError("create 0 amounts error");
            return;
        }
        isCreating = true;
        float timeFactor = 0;
        for (int i = 0; i < realStepTimeList.Length; i++)
        {
            timeFactor += stepTimeList[i];
            // Example with amounts 10 and totalTime 30: segment ends are 9.99, 19.98 and 29.97,
            // and intervals are 9.99/2 = 4.995, 9.99/6 = 1.665 and 4.995.
            realStepTimeList[i] = timeFactor * totalTime;
            float weightAmounts = weightStepList[i] * amounts;
            float weightTime = stepTimeList[i] * totalTime;
            createRateList[i] = weightTime / weightAmounts;
        }

        //初始化Flag
        totalTimeFlag = 0;
        stepTimeFlag = 0;
        stepIndex = 0;
        hasCreateCount = 0;
    }

    /// <summary>
    /// 是否可以开始创建僵尸
    /// </summary>
    /// <param name="deltaTime"></param>
    /// <returns></returns>
    public bool readyToCreate(float deltaTime)
    {
        // Reaching the amount ends creation, whatever segment is running.
        if (hasCreateCount >= amounts) //已经释放的数量 >= 该类型创建总数 标识创建结束
        {
            isCreating = false;
            return false;
        }


        bool result = false;
        if (isCreating)
        {
            totalTimeFlag += deltaTime;//当前波次已经过的时间
            stepTimeFlag += deltaTime;
            // Crossing a segment end forces a spawn, moves to the next segment and restarts its
            // interval timer. After the third segment creation stops even if fewer than amounts
            // were made; getRemainingAmount then reports the rest.
            if (totalTimeFlag > realStepTimeList[stepIndex])
            {
                result = true;
                hasCreateCount++;

                stepIndex++;
                stepTimeFlag = 0;
                if (stepIndex == STEP_COUNT)
                {
                    isCreating = false;//所有分段结束，停止创建
                }
            }
            else if (stepTimeFlag > createRateList[stepIndex])
            {
                // The overshoot past the interval is taken off the batch clock. Example: interval
                // 1.665 and a timer of 1.7 remove 0.035, which pushes the segment boundary
                // slightly later.
                float overFlag = stepTimeFlag - createRateList[stepIndex];
                totalTimeFlag -= overFlag;
                stepTimeFlag = 0;
                result = true;
                hasCreateCount++;
            }
        }
        return result;
    }

    /// <summary>
    /// 释放状态是否结束
    /// </summary>
    /// <returns></returns>
    public bool isCreateOver()
    {
        return !isCreating;
    }

    /// <summary>
    /// 获取剩余创建僵尸数量
    /// </summary>
    /// <returns></returns>
    public int getRemainingAmount()
    {
        // Can stay above zero after the batch ends when the segments ran out first.
        return amounts - hasCreateCount;
    }

}
