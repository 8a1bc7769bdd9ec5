/*
 * Wraps the zombie's legacy Animation component. Each play method chooses a clip name, usually at
 * random through ZombieAnimationNames, though L3 zombies use fixed first entries. It stores the
 * name in currentAnimName so states can poll isCurrentPlaying and getCurrentLength. Most non-walk
 * methods then fade the walk clip out through stopWalk. Awake moves the walk clips to layer -1,
 * below the default layer, so other clips override walking. It also copies the attack clip length
 * into zombie.property_attackRate.
 */
using UnityEngine;

public class ZombieAnimation : MonoBehaviour {
    public Zombie zombie;//僵尸实体
    public Animation zombieAnimHolder;//角色运动动画
    public string currentAnimName;
    public string currentWalkName;
    public float walkAnimSpeedFactor = 1.0f;//走路动画系数
    public float runAnimSpeedFactor = 1.0f;//跑步动画系数

    void Awake()
    {
        if (zombie == null) {
            zombie = GetComponent<Zombie>();
        }
        if (!zombie.isBonusZombie) 
        {
            if (isL3Zombie())
            {
                // L3 zombies only ever use the first walk clip, so only that one is moved to the
                // lower layer.
                zombieAnimHolder[ZombieAnimationNames.WALKs[0]].layer = -1;
            }
            else
            {
                for (int i = 0; i < ZombieAnimationNames.WALKs.Length; i++)
                {
                    zombieAnimHolder[ZombieAnimationNames.WALKs[i]].layer = -1;
                }
            }
        }
        // The attack rate is the length in seconds of the first attack clip.
        zombie.property_attackRate = zombieAnimHolder[ZombieAnimationNames.ATTACKs[0]].length;
    }
    #region 僵尸动画状态

    /// <summary>
    /// 重置行走动画并停止所有动画
    /// </summary>
    public void reset()
    {
        // Non-L3 zombies pick one random walk clip per life here, and blendWalk and stopWalk keep
        // using it. reset then stops every clip.
        if (isL3Zombie())
        {
            currentWalkName = ZombieAnimationNames.WALKs[0];
        }
        else
        {
            currentWalkName = ZombieAnimationNames.WALK;
        }
        zombieAnimHolder.Stop();
    }

    /// <summary>
    /// 判断当前正在播放的动画是否还在播放
    /// </summary>
    /// <returns></returns>
    public bool isCurrentPlaying()
    {
        // Clears currentAnimName once the clip finishes, so later calls return false and
        // getCurrentLength returns -1.
        if (currentAnimName == null) {
            return false;
        }
        if (zombieAnimHolder.IsPlaying(currentAnimName))
        {
            return true;
        }
        else
        {
            currentAnimName = null;
        }
        return false;
    }

   

    public float getCurrentLength()
    {
        if (currentAnimName == null)
        {
            return -1f;
        }
        AnimationState state = zombieAnimHolder[currentAnimName];
        // Gives real playback time: a 2 s clip at speed 0.4 lasts 5 s.
        return state.length / state.speed;
    }

    /// <summary>
    /// 是否为L3僵尸
    /// </summary>
    /// <returns></returns>
    private bool isL3Zombie() {
        return zombie != null && zombie.type == ObjectType.ZOMBIE_L3;
    }

    /// <summary>
    /// 停止动画
    /// </summary>
    public void stopAnim()
    {
        zombieAnimHolder.Stop();
    }

    /// <summary>
    /// 混合自爆动画
    /// </summary>
    public void blendSelfExplode()
    {
        currentAnimName = ZombieAnimationNames.ANGRY;
        // Plays this clip at 40% speed.
        zombieAnimHolder[currentAnimName].speed = 0.4f;
        zombieAnimHolder.CrossFade(currentAnimName);
        stopWalk();
    }

    /// <summary>
    /// 混合僵尸眩晕动画
    /// </summary>
    public void blendDizzy()
    {
        // Dizziness simply freezes the pose by stopping all clips.
        stopAnim();
    }

    /// <summary>
    /// 混合僵尸行走动画
    /// AnimationState变量，为该动作的速度，权值，该动作的播放位置
    /// </summary>
    public void blendWalk()
    {
        currentAnimName = currentWalkName;
        zombieAnimHolder.Blend(currentAnimName);
        // A random start phase keeps a crowd of walkers out of step. Walk speed follows movement
        // speed times walkAnimSpeedFactor.
        zombieAnimHolder[currentWalkName].normalizedTime = Random.Range(0f, 1f);
        zombieAnimHolder[currentWalkName].speed = zombie.property_speed * walkAnimSpeedFactor;
    }

    /// <summary>
    /// 混合僵尸奔跑动画
    /// </summary>
    public void blendRun()
    {
        stopWalk();
        // L3 zombies have no run clip here: they reuse their walk clip at twice the walk factor.
        // Others play the run clip at three times the run factor, so property_speed 1 with factor
        // 1 gives 3.
        if (zombie.type == ObjectType.ZOMBIE_L3)
        {
            currentAnimName = currentWalkName;
        }
        else
        {
            currentAnimName = ZombieAnimationNames.RUN;
        }
        zombieAnimHolder.CrossFade(currentAnimName);
        zombieAnimHolder[currentAnimName].normalizedTime = Random.Range(0f, 1f);//从0到1的值，随机动画起始播放进度
        if (zombie.type == ObjectType.ZOMBIE_L3)
        {
            zombieAnimHolder[currentAnimName].speed = zombie.property_speed * walkAnimSpeedFactor * 2.0f;
        }
        else 
        {
            zombieAnimHolder[currentAnimName].speed = zombie.property_speed * runAnimSpeedFactor * 3.0f;
        }
    }

    /// <summary>
    /// 混合被子弹击中动画
    /// </summary>
    public void getBullet()
    {
        if (isL3Zombie())
        {
            currentAnimName = ZombieAnimationNames.GET_BULLETs[0];
        }
        else
        {
            currentAnimName = ZombieAnimationNames.GET_BULLET;
        }
        zombieAnimHolder.CrossFade(currentAnimName);
    }

    /// <summary>
    /// 混合死亡动画
    /// </summary>
    public void die()
    {
        if (isL3Zombie())
        {
            currentAnimName = ZombieAnimationNames.DIEs[0];
            zombieAnimHolder[currentAnimName].speed = 0.3f;
        }
        else
        {
            currentAnimName = ZombieAnimationNames.DIE;
        }
        // Fades to the die clip over 0.1 s. The L3 die clip plays at 30% speed.
        zombieAnimHolder.CrossFade(currentAnimName, 0.1f);
        stopWalk();
    }

    /// <summary>
    /// 混合攻击动画
    /// </summary>
    /// <returns></returns>
    public AnimationState blendAttack()
    {
        currentAnimName = ZombieAnimationNames.ATTACK;
        zombieAnimHolder.CrossFade(currentAnimName);
        stopWalk();
        return zombieAnimHolder[currentAnimName];
    }

    /// <summary>
    /// 混合等待动画
    /// </summary>
    /// <returns></returns>
    public AnimationState blendIdle()
    {
        currentAnimName = ZombieAnimationNames.IDLE;
        zombieAnimHolder.CrossFade(currentAnimName);
        return zombieAnimHolder[currentAnimName];
    }

    /// <summary>
    /// 混合愤怒动画
    /// </summary>
    /// <returns></returns>
    public AnimationState angry()
    {
        if (zombie.type == ObjectType.ZOMBIE_L3)
        {
            currentAnimName = ZombieAnimationNames.ANGRY;
            zombieAnimHolder[currentAnimName].speed = 0.7f;
        }
        else
        {
            // Non-L3 zombies show anger with an idle clip, and only L3 uses the ANGRY clip at 0.7
            // speed.
            currentAnimName = ZombieAnimationNames.IDLE;
        }
        zombieAnimHolder.CrossFade(currentAnimName);
        return zombieAnimHolder[currentAnimName];
    }
    private void stopWalk() {
        // Blending toward weight 0 fades the walk clip out without stopping the clip that just
        // started.
        zombieAnimHolder.Blend(currentWalkName, 0);
    }
    #endregion
}
