/*
 * Represents one spawn entrance. createZombies queues a ZombieCreateAlgorithm batch. Update polls
 * every batch, except while creation is paused, the car is dead or the game is over; it spawns
 * through createZombie when a batch signals, and removes finished batches while telling
 * ZombieWave. Each spawn reserves a car-seat target with inCarPosHelper, takes a random path whose
 * start is the spawn point, gets a pooled object from FactoryController, gives it the path, and
 * then updates the wave counter and progress UI. isCreating and isL1ZombieCreating show whether
 * any batch, or any L1 batch, is still queued.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 僵尸生成器，为每个出入口创建不同类型的僵尸。
/// 在创建时，若当前类型的僵尸超过上限，将死等
/// 若出现播报游戏暂停，将死等
/// </summary>
public class ZombieCreator : MonoBehaviour {

    public ZombieInCarPosHelper inCarPosHelper;//车上占位点
    public CarDirection toCarDirection;//标识该触摸点属于哪个入口
    public int ID;//触摸点ID
    public ZombiePath path;//路径，包含起始坐标

    public bool isCreating = false;//是否正在创造
    public bool isL1ZombieCreating = false;

    public Vector3 finnalFaceDirection;

    private List<ZombieCreateAlgorithm> createAlgorithmList = new List<ZombieCreateAlgorithm>();//当前出口点正在执行的创建算法

    void Start()
    {
        //设置朝向
        if (toCarDirection == CarDirection.FORWARD)
        {
            // The final facing points opposite the entrance side: an entrance marked FORWARD faces
            // back.
            finnalFaceDirection = Vector3.back;
        }
        else if (toCarDirection == CarDirection.BACK)
        {
            finnalFaceDirection = Vector3.forward;
        }
        else if (toCarDirection == CarDirection.LEFT)
        {
            finnalFaceDirection = Vector3.right;
        }
        else
        {
            finnalFaceDirection = Vector3.left; 
        }
    }

    /// <summary>
    /// 重置，isCreating  createAlgorithmList
    /// </summary>
    public void reset() {
        isCreating = false;
        createAlgorithmList.Clear();
    }

    void Update () {
        //进行暂停，创造僵尸状态判断
        if (MonoInstance<GameStateController>.instance.isPauseCreateZombie
            || MonoInstance<Car>.instance.hasDie 
            || MonoInstance<GameStateController>.instance.hasOver)
        {
            return;
        }

        //清洗操作
        for (int i = createAlgorithmList.Count - 1; i >= 0; i--) 
        {
            ZombieCreateAlgorithm ca = createAlgorithmList[i];
            if (ca.isCreateOver()) 
            {
                createAlgorithmList.RemoveAt(i);
                // Called once for each batch that finishes, including empty ones rejected by
                // startCreate.
                MonoInstance<ZombieWave>.instance.onCreatorOver(ID);
                this.isCreating = createAlgorithmList.Count > 0;

                //若是L1僵尸类型
                if (ca.objectType == ObjectType.ZOMBIE_L1 && !createAlgorithmList.Exists(a => a.objectType == ObjectType.ZOMBIE_L1)) 
                {
                    isL1ZombieCreating = false;
                }
            }
            else if (ca.readyToCreate(Time.deltaTime))
            {
                //若拥有多个概率权值参数，且List长度大于1
                if (ca.type2ProbabilityList != null && ca.type2ProbabilityList.Length > 1)
                {
                    //根据权值随机选择子类型
                    int type2 = MathHelper.getRandomByProbalility(ca.type2ProbabilityList);
                    createZombie(ca.objectType, type2);
                }
                else
                {
                    createZombie(ca.objectType);
                }
            }

        }
    }

    /// <summary>
    /// 得到僵尸的数量
    /// </summary>
    /// <returns></returns>
    public int getWillCreateAmounts()
    {
        int zombieAmount = 0;
        for (int i = 0; i < createAlgorithmList.Count; i++) 
        {
            zombieAmount += createAlgorithmList[i].getRemainingAmount();
        }
        return zombieAmount;
    }

    /// <summary>
    /// 添加一个创建算法，按数量和总时间释放指定类型的僵尸
    /// </summary>
    /// <param name="zombieType"></param>
    /// <param name="type2ProbabilityList"></param>
    /// <param name="_amounts"></param>
    /// <param name="_totalTime"></param>
    public void createZombies(int zombieType,float[] type2ProbabilityList, int _amounts, float _totalTime)
    {
        //若僵尸类型为小型僵尸，设置判断参数
        if (zombieType == 0)
        {
            isL1ZombieCreating = true;
        }
        //初始化带有配置参数的僵尸
        ZombieCreateAlgorithm ca = new ZombieCreateAlgorithm(ObjectType.ZOMBIE_L1 + zombieType, type2ProbabilityList);
        createAlgorithmList.Add(ca);
        isCreating = true;
        // Runs after the batch is added; if it rejects its amount, the next Update removes the
        // batch.
        ca.startCreate(_amounts, _totalTime);
    }


    #region action 创造僵尸进行处理
    /// <summary>
    /// 创造僵尸
    /// 计算车上占位点，随机取一条路径，在起点生成僵尸并设置路径
    /// </summary>
    /// <param name="type"></param>
    private void createZombie(ObjectType type)
    {
        // Must run first, because currentPosFactor and currentPosIndex below come from this call.
        inCarPosHelper.calcNewPos(type);
        Vector3 pos; //僵尸出生点坐标
        Vector3[] path = this.path.getRandomPath(out pos, inCarPosHelper.currentPosFactor);
        GameObject obj = MonoInstance<FactoryController>.instance.create(type, pos);//生成僵尸
        Zombie z = obj.GetComponent<Zombie>();//获取僵尸对象
        if (z != null)
        {
            z.inCarPosIndex = inCarPosHelper.currentPosIndex;
            z.isBonusZombie = false;
            z.creator = this;
            z.setPath(path);
        }
        // Counted even when the pooled object has no Zombie component.
        MonoInstance<ZombieWave>.instance.hasCreatedAmounts++;//波次已创建的僵尸数量
        UIPlaying.instance.refreshWaveProgress(MonoInstance<ZombieWave>.instance.currentWaveTotal, MonoInstance<ZombieWave>.instance.currentWaveAmounts, MonoInstance<ZombieWave>.instance.hasCreatedAmounts);
    }

    private void createZombie(ObjectType type, int type2)
    {
        inCarPosHelper.calcNewPos(type);
        Vector3 pos;
        Vector3[] path = this.path.getRandomPath(out pos, inCarPosHelper.currentPosFactor);
        // This overload passes the subtype to the factory first; the rest matches the plain
        // version.
        GameObject obj = MonoInstance<FactoryController>.instance.create(type2, type, pos);
        Zombie z = obj.GetComponent<Zombie>();
        if (z != null)
        {
            z.inCarPosIndex = inCarPosHelper.currentPosIndex;
            z.isBonusZombie = false;
            z.creator = this;
            z.setPath(path);
        }
        MonoInstance<ZombieWave>.instance.hasCreatedAmounts++;
        UIPlaying.instance.refreshWaveProgress(MonoInstance<ZombieWave>.instance.currentWaveTotal, MonoInstance<ZombieWave>.instance.currentWaveAmounts, MonoInstance<ZombieWave>.instance.hasCreatedAmounts);
    }
    #endregion
}
