/*
 * Drives one pooled zombie. init loads its stats and builds the StateMachine, so it must run
 * before setPath or reset use stateMachine. reset re-primes every flag each time the object is
 * reused, and setPath starts the walk state. Update advances the state machine, moves a logical
 * position along direction and speed, and triggers the tutorial hint and car-seat checks as the
 * zombie nears the world origin. Each damage handler lowers healthFlag, then either picks a hit,
 * dizzy or angry reaction or a death path; onInternalDie does the one-time death bookkeeping,
 * guarded by hasDead.
 */
using UnityEngine;

/// <summary>
/// 大约定：
/// 1.僵尸的全局坐标为异型体上的head的坐标
/// 2.僵尸的缩放，必须在根目录上进行缩放。变大时不可缩放身体其它部分，头与脚是变大的基点。
/// 
/// 3.僵尸一共三个手脚碰撞体：head,leftFoot,rightFoot，滤镜为Zombie，必须为BoxCollider
/// 
/// </summary>
public class Zombie : CollideObject
{
    public const float selfExplodeTime = 2f;

    #region 工程控制参数
    /// <summary>
    /// Null until init runs. setPath, reset, Update and every damage handler call into it.
    /// </summary>
    public StateMachine<Zombie> stateMachine;
    public ZombieCreator creator;
    /// <summary>
    /// ZombieCreator copies this from inCarPosHelper.currentPosIndex when it spawns the zombie.
    /// </summary>
    public int inCarPosIndex;//僵尸释放时，在ZombieInCarPosHelper中属于第几个坐标点。为返回时返还数据
    #endregion

    #region 僵尸自身生命属性类
    /// <summary>
    /// Maximum health, loaded by updateProperty. healthFlag is the current remaining health,
    /// refilled from this value in reset; their ratio drives the angry threshold, the flame tint
    /// and the health bar.
    /// </summary>
    public int property_health = 1;
    public float healthFlag;
    #endregion

    #region 僵尸动画
    public ZombieAnimation zombieAnim;
    public Transform headPoint;
    #endregion


    #region 角色速度参数方向属性
    public Vector3 targetPos;
    public float property_speed;
    public float speed = 0f;
    /// <summary>
    /// Update moves zombieTmpPos by direction * speed * Time.deltaTime every frame, so these two
    /// alone set non-bonus movement.
    /// </summary>
    public Vector3 direction;
    public float turnFlag = 0f;
    public Vector3 startTurnDirection;
    #endregion

    #region 是否被点射的标示性参数
    public bool isVisible = false;
    public bool hasDead = false;
    public GranuleHide granuleHide;
    public SkinnedMeshRenderer zombieRender;
    #endregion

    #region 冰冻参数
    /// <summary>
    /// Electricity and shock-wave hits store their stun duration here before switching to the dizzy
    /// state.
    /// </summary>
    public float controlTime;
    #endregion

    #region 僵尸路径
    public Regulator timeRegulator = new Regulator(1f);
    public Regulator timeRegulator2 = new Regulator(1.4f);
    public PathHelper pathHelper = new PathHelper();
    public bool hasWarning = false;
    #endregion

    #region 道具奖励用参数
    public bool isBonusZombie = false;
    #endregion


    /// <summary>
    /// 血量进度条
    /// </summary>
    public HealthProgress healthProgress;

    #region 角色材质表
    public Material[] mats;
    /// <summary>
    /// Makes the tutorial's near-zombie notification fire at most once per life; reset clears it.
    /// </summary>
    private bool hasDistanceHint = false;
    #endregion

    #region 角色攻击力，攻击频率
    public float property_dps = 1f;
    public float property_attackRate = 1f;
    #endregion

    #region 憤怒，闪光属性
    public Color startColor = Color.white;
    public bool hasStartSelfExplode = false;
    #endregion


    #region 自爆相关
    public float selfExplodeTimeFlag = 0f;
    public bool isSelfExplode = false;
    #endregion

    #region 角色状态判断属性
    public bool isRun = false;
    public Animation animRunHint;
    #endregion

    #region 占位判断属性
    public bool isOccupyCarPos = false;
    /// <summary>
    /// A squared distance, so 100 means within 10 units of the world origin. Update starts trying
    /// to occupy a car seat only after crossing it.
    /// </summary>
    private float startCheckOccupyDistanceSqrt = 100f;
    private bool hasStartCheckOccupy = false;
    #endregion

    #region 概率几率属性判断
    /// <summary>
    /// Defaults only. updateProperty overwrites the drop chance, the item weights and the count
    /// ranges when properties come from the data store.
    /// </summary>
    public float probabilityBonus = 0.5f;
    public float[] bonusProbabilityList = new float[] { 0.5f, 0.2f, 0.1f, 0.1f, 0.1f };
    public Vector2[] bonusCountRangeList = new Vector2[] { new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5) };
    #endregion

    #region 与角色进度条，身体碰撞的高度和宽度
    public float healthProgressYOffset = 2f;
    public float bodyWidth = 0.5f;
    public float bodyHeight = 1.8f;
    #endregion

    #region 僵尸角色颜色（绿，与红）
    public Color angryColor = Color.red;
    #endregion

    #region 自爆相关
    public bool willSelfExplode = false;
    public bool hasArriveCar = false;
    #endregion

    #region 变成红眼相关
    public bool hasAngry = false;
    #endregion

    #region 朝向
    public bool hasFinnalFixedDirection = false;
    #endregion

    #region 移动相关
    public bool isInMove = false;
    #endregion

    /// <summary>
    /// 角色的移动坐标
    /// </summary>
    public Vector3 zombieTmpPos;

    /// <summary>
    /// 是否可以被看见
    /// </summary>
    public bool atLookRange = false;

    /// <summary>
    /// Mid grey (100/255 per channel). reset writes it as the base material color, and flame damage
    /// scales it.
    /// </summary>
    private static Color originColor = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);

    #region Action 开始自爆
    /// <summary>
    /// 开始自爆
    /// </summary>
    public void startSelfExplode()
    {
        // Dead zombies ignore the request. If the zombie has not yet reached the car, the call
        // does nothing.
        if (hasDead)
        {
            return;
        }
        if (hasArriveCar)
        {
            stateMachine.changeState(ZombieStateSelfExplode.getInstance());
        }
    }
    #endregion

    #region 更新不同类型物体的属性
    /// <summary>
    /// 更新属性ZombieProperty 获取自身测类型数据表，更新属性数据
    /// </summary>
    private void updateProperty()
    {
        // With the data store off, the inspector values stay in use.
        if (GameController.isPropertyGetFromDataStore)
        {
            ZombieProperty property;
            if (MonoInstance<GameStateController>.instance.isEndless)
            {
                // Bonus zombies always look up type index 0, whatever their own type. Endless mode
                // also passes the current endless stage, so the stats can grow per stage.
                int zombieType = 0;
                if (!isBonusZombie) 
                {
                    zombieType = (int)type;
                }
                property = PropertyData.getZombieProperty(zombieType, type2, MonoInstance<GameStateController>.instance.endlessStage);
            }
            else
            {
                int zombieType = 0;
                if (!isBonusZombie)
                {
                    zombieType = (int)type;
                }
                property = PropertyData.getZombieProperty(zombieType, type2);
            }
            property_health = property.health;
            property_speed = property.speed;
            property_dps = property.dps;
            probabilityBonus = property.probabilityBonus;
            bonusProbabilityList = property.bonusProbabilityList;
            bonusCountRangeList = property.bonusCountRangeList;
        }
    }
    #endregion

    #region 变成红眼
    /// <summary>
    /// 变成红眼
    /// </summary>
    /// <returns></returns>
    private bool willAngry()
    {
        // Fires once per life, when remaining health falls below 40% of maximum; bonus zombies
        // never fire it. Example: max 10 and healthFlag 3.5 give 0.35, so the zombie turns angry.
        // An L1 zombie that has already reached the car self-explodes instead. It returns true
        // only on the call that triggers, so callers skip their own hit reaction then.
        if (isBonusZombie)
        {
            return false;
        }
        if (hasAngry)
        {
            return false;
        }
        if (healthFlag / property_health < 0.4f) 
        {
            hasAngry = true;
            if (hasArriveCar) 
            {
                if (type == ObjectType.ZOMBIE_L1) 
                {
                    willSelfExplode = true;//自爆
                    stateMachine.changeState(ZombieStateSelfExplode.getInstance());//开始状态机转变
                }
                else 
                {
                    stateMachine.changeState(ZombieStateAngry.getInstance());//进入变红肤色
                }
            }
            else 
            {
                stateMachine.changeState(ZombieStateAngry.getInstance());//进入变红肤色
            }
            return true;
        }
        return false;
    }
    #endregion

    #region override CollideObject Init
    /// <summary>
    /// Loads properties first so the values are ready for reset, then builds the state machine.
    /// </summary>
    public override void init()
    {
        updateProperty();
        stateMachine = new StateMachine<Zombie>(this);
    }
    #endregion

    /// <summary>
    /// 设置角色的行进路径
    /// 并且设定行进的坐标为自己的操作坐标
    /// 僵尸创造出来之后走直线进入屏幕
    /// 然后僵尸呼啸
    /// 进入god mode
    /// </summary>
    /// <param name="path"></param>
    public void setPath(Vector3[] path) 
    {
        // The path helper is seeded with the spawn position. zombieTmpPos is synced to it so
        // Update's movement starts from the same point, and then the walk state starts.
        pathHelper.setPath(path, transform.position);
        zombieTmpPos = transform.position;
        stateMachine.initState(ZombieStateWalk.getInstance());
    }

    /// <summary>
    /// Returns the logical position, which can run ahead of transform.position while the zombie is
    /// behind the camera.
    /// </summary>
    public Vector3 getPos() 
    {
        return zombieTmpPos;
    }

    #region Update 
    void Update()
    {
        stateMachine.update(Time.deltaTime);
        if (!isBonusZombie) 
        {
            zombieTmpPos += direction * speed * Time.deltaTime;
            atLookRange = isCanLook(zombieTmpPos);
            if (atLookRange) 
            {
                // The visible transform follows only while the point is in front of the camera.
                // Behind it, the logical position keeps moving but the object stays where it was.
                transform.position = zombieTmpPos;
            }
            if (!hasDistanceHint) 
            {
                // 225 is 15 squared, so this fires within 15 units of the origin.
                if (getPos().sqrMagnitude < 225f) 
                {
                    hasDistanceHint = true;//僵尸已经离相机比较近，引导教程会触发
                    MonoInstance<TutorialController>.instance.onGunnerZombieNear(this);
                }
            }
            // Works in two phases: first wait until within 10 units, then ask for a seat every
            // frame until one is granted or a self-explosion is pending.
            if (!hasStartCheckOccupy)
            {
                if (zombieTmpPos.sqrMagnitude < startCheckOccupyDistanceSqrt) 
                {
                    hasStartCheckOccupy = true;
                }
            }
            else if (!isOccupyCarPos && !willSelfExplode)
            {
                //判断是否占车上位置
                isOccupyCarPos = creator.inCarPosHelper.canOccupyPos(this);
            }        
        }
    }


    /// <summary>
    /// 判断目标是否在游戏界面上
    /// 首先拿到相机的forward方向
    /// 判断水平面上的点积
    /// 如果结果小于等于0，说明他在相机的背后，已经看不到了
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool isCanLook(Vector3 pos) 
    {
        // Treats pos as an offset from the world origin and ignores y. Example: forward (0,0,1)
        // and pos (3,0,-2) give -2, so the zombie is not lookable.
        Vector3 forwards = MonoInstance<CameraController>.instance.transform.forward;
        return forwards.x * pos.x + forwards.z * pos.z > 0;
    }
    #endregion

    #region override CollideObject Reset
    public override void reset()
    {
        // Endless mode reloads stats on every reuse because the stage may have changed. Otherwise
        // the stats loaded in init are kept.
        if (MonoInstance<GameStateController>.instance.isEndless)
        {
            updateProperty();
        }

        isRun = false;
        if (animRunHint != null)
        {
            animRunHint.gameObject.active = false;
        }
        isSelfExplode = false;

        // Undoes the head-shot death, which shrinks the head to zero.
        headPoint.localScale = Vector3.one;

        // Refills health from property_health, so updateProperty must already have run.
        healthFlag = property_health;
        hasDead = false;
        enableCollider();
        hasWarning = false;

        zombieAnim.reset();

        //代表了释放给玩家的僵尸
        if (!isBonusZombie) 
        {
            // Only wave zombies raise the birth event. Bonus zombies go straight to their idle
            // state instead.
            EventManager.handleZombieBirthEvent(this);
        }

        //处理道具僵尸
        if (isBonusZombie) 
        {
            stateMachine.initState(ZombieStateBonusIdle.getInstance());
        }

        if (mats != null && mats.Length > 0) 
        {
            // Writing to sharedMaterial, here and just below, changes the color for every renderer
            // that uses that material.
            zombieRender.sharedMaterial = mats[Random.Range(0, mats.Length)];
        }
        hasDistanceHint = false;

        //材质颜色设置
        zombieRender.sharedMaterial.color = originColor;


        hasStartSelfExplode = false;

        isOccupyCarPos = false;
        hasStartCheckOccupy = false;

        willSelfExplode = false;
        hasArriveCar = false;
        hasAngry = false;
        hasFinnalFixedDirection = false;

        // Resyncs the logical position to where the pool placed the object.
        zombieTmpPos = transform.position;

        // Night mode uses green as the angry color, and daytime uses dark red. The flame tint uses
        // it once the zombie is angry.
        if (MonoInstance<GameStateController>.instance.isNightMode)
        {
            angryColor = new Color(0, 255f / 255f, 0, 1);
        }
        else
        {
            angryColor = new Color(0.5f, 0, 0, 1.0f);
        }
        if (type == ObjectType.ZOMBIE_L3) 
        {
            timeRegulator2.setTimePeriod(1.4f);
        }

    }
    #endregion

    #region override CollideObject onShoot
    public override void onShoot(Vector3 point, float damage)
    {
        if (hasDead)
        {
            return;
        }

        // Also blocks repeat hits while a head-shot zombie plays its death state, because that
        // path does not set hasDead.
        if (healthFlag <= 0) 
        {
            return;
        }


        bool isHeadShoot;
        // A hit above the head point's world height counts as a head shot and does double damage:
        // damage 3 removes 6.
        if (point.y > headPoint.transform.position.y)
        {
            isHeadShoot = true;
            healthFlag -= damage * 2;
        }
        else
        {
            isHeadShoot = false;
            healthFlag -= damage;
        }
        updateHealthView();
        // A tiny positive residue of 0.001 or less already counts as dead.
        if (healthFlag > 0.001f)
        {
            bool shouldPlay = true;
            // Small blood effect by quality: none on LOW, only within 20 units (400 squared) on
            // MIDDLE, always otherwise.
            if (GameQuality.qualityLevel == QualityLevel.LOW)
            {
                shouldPlay = false;
            }
            else if (GameQuality.qualityLevel == QualityLevel.MIDDLE)
            {
                if (getPos().sqrMagnitude > 400f) 
                {
                    shouldPlay = false;
                }
            }
            if (shouldPlay)
            {
                MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_LITTLE, point);
            }
            // The angry check runs first, and its state change takes priority. Only L1 or bonus
            // zombies play the hit reaction, and not while they are dizzy, already hit,
            // self-exploding or angry.
            if (willAngry())
            {
                //进入变红肤色（在willAngry里配置）
            }
            else if (type == ObjectType.ZOMBIE_L1 || isBonusZombie)
            {
                if (!stateMachine.isInState(ZombieStateDizzy.getInstance())
                    && !stateMachine.isInState(ZombieStateOnShoot.getInstance())
                    && !stateMachine.isInState(ZombieStateSelfExplode.getInstance())
                    && !stateMachine.isInState(ZombieStateAngry.getInstance()))
                {
                    stateMachine.changeState(ZombieStateOnShoot.getInstance());
                }
            }

            MonoInstance<TutorialController>.instance.onGunnerZombieHit(this);
        }
        else
        {
            // A head shot leaves the body to play the die state with the head hidden. A body shot
            // runs onInternalDie and returns the object to the pool at once, with a smash effect.
            if (isHeadShoot)
            {
                headPoint.localScale = Vector3.zero;
                MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_BIG, transform.position + Vector3.up * 1.5f);
                disableCollider();
                stateMachine.changeState(ZombieStateDie.getInstance());
                MonoInstance<TaskSystem>.instance.onZombieDie(ZombieDieType.HIT_HEAD, isBonusZombie);
                MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_DOWN);
                UIPlaying.instance.showHeadKill();
            }
            else
            {
                onInternalDie();
                MonoInstance<FactoryController>.instance.recycle(type, this.gameObject);
                GameObject effect = MonoInstance<FactoryController>.instance.create(ObjectType.ZOMBIE_SMASH, (headPoint.position + transform.position) * 0.5f);
                if (type == ObjectType.ZOMBIE_L3) 
                {
                    effect.transform.particleSystem.Emit(10);
                }
                MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_BIG, transform.position+Vector3.up*1.5f);
                MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_SMASH);
            }
            // Runs after either branch, so a head shot reports both HIT_HEAD and GUN.
            MonoInstance<TaskSystem>.instance.onZombieDie(ZombieDieType.GUN, isBonusZombie);
        }
    }
    #endregion

    #region override CollideObject onExplosion
    public override void onExplosion(Vector3 velocity, float damage)
    {
        if (hasDead)
        {
            return;
        }

        // Explosions have no head-shot case. Unlike gunfire, the hit reaction below applies to
        // every zombie type.
        healthFlag -= damage;

        if (healthFlag > 0.001f)
        {
            if (!willAngry())
            {
                if (!stateMachine.isInState(ZombieStateDizzy.getInstance())
                    && !stateMachine.isInState(ZombieStateOnShoot.getInstance())
                    && !stateMachine.isInState(ZombieStateSelfExplode.getInstance())
                    && !stateMachine.isInState(ZombieStateAngry.getInstance()))
                {
                    stateMachine.changeState(ZombieStateOnShoot.getInstance());
                }
            }

            updateHealthView();
            MonoInstance<TutorialController>.instance.onGunnerZombieHit(this);
        }
        else
        {
            // Every explosion death is the smash-and-recycle path.
            onInternalDie();
            MonoInstance<FactoryController>.instance.recycle(type, this.gameObject);
            GameObject effect = MonoInstance<FactoryController>.instance.create(ObjectType.ZOMBIE_SMASH, headPoint.position);
            MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_BIG, transform.position + Vector3.up * 1.5f);
            MonoInstance<TaskSystem>.instance.onZombieDie(dieType, isBonusZombie);
            MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_SMASH);

        }
    }
    #endregion

    #region override CollideObject onFlameBurn
    public override void onFlameBurn(float damage)
    {
        if (hasDead)
        {
            return;
        }
        float deltaTime = Time.deltaTime;

        // damage is a per-second rate. At damage 20 and a 0.02 s frame, 0.4 health is removed.
        healthFlag -= deltaTime * damage;
        updateHealthView();
        if (healthFlag <= 0.001f)
        {
            disableCollider();
            stateMachine.changeState(ZombieStateDie.getInstance());
            MonoInstance<TaskSystem>.instance.onZombieDie(ZombieDieType.FLAME, isBonusZombie);
            MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_DOWN);
        }
        else
        {
            if (!hasStartSelfExplode)
            {
                if (hasAngry) 
                {
                    // Darkens with remaining health: a ratio of 0.5 gives 0.6 of the base color,
                    // never below 0.1. This is skipped once self-explode flashing has started. In
                    // Unity, .material gives this renderer its own instance, unlike the
                    // sharedMaterial set in reset.
                    zombieRender.material.color = angryColor * Mathf.Clamp01((healthFlag / property_health) + 0.1f);
                }
                else
                {
                    zombieRender.material.color = originColor * Mathf.Clamp01((healthFlag / property_health) + 0.1f);
                }
            }
            MonoInstance<TutorialController>.instance.onGunnerZombieHit(this);
        }
    }
    #endregion

    #region override CollideObject onElectricityShock
    public override void onElectricityShock(float damage, float dizzyTime)
    {
        if (hasDead)
        {
            return;
        }
        healthFlag -= damage;
        if (healthFlag > 0.001f)
        {
            // The stun time is stored even when the state does not change. L3 zombies are never
            // put into the dizzy state.
            controlTime = dizzyTime;
            if (type != ObjectType.ZOMBIE_L3 
                && !stateMachine.isInState(ZombieStateDizzy.getInstance()) 
                && !stateMachine.isInState(ZombieStateOnShoot.getInstance()) 
                && !stateMachine.isInState(ZombieStateAngry.getInstance()))
            {
                stateMachine.changeState(ZombieStateDizzy.getInstance());
            }
            updateHealthView();
            MonoInstance<TutorialController>.instance.onGunnerZombieHit(this);
        }
        else
        {
            // A near-black tint marks an electrocuted corpse.
            zombieRender.material.color = new Color(0.1f, 0.1f, 0.1f, 1);
            disableCollider();
            stateMachine.changeState(ZombieStateDie.getInstance());
            MonoInstance<TaskSystem>.instance.onZombieDie(ZombieDieType.ELECTRICITY, isBonusZombie);
            MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_DOWN);
        }
    }
    #endregion

    #region override CollideObject onLaserHit
    public override void onLaserHit(float damage)
    {
        if (hasDead)
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        // The same per-second damage as flame, scaled by the frame time.
        healthFlag -= deltaTime * damage;
        if (healthFlag <= 0.001f)
        {
            disableCollider();
            stateMachine.changeState(ZombieStateDie.getInstance());
            MonoInstance<TaskSystem>.instance.onZombieDie(ZombieDieType.LASER, isBonusZombie);
            MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_DOWN);
        }
        else
        {
            updateHealthView();
            MonoInstance<TutorialController>.instance.onGunnerZombieHit(this);
        }
    }
    #endregion

    #region override CollideObject onShockWaveHit
    /// <summary>
    /// 冲击波命中，设定控制时间
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="controlTime"></param>
    public override void onShockWaveHit(float damage, float controlTime)
    {
        if (hasDead)
        {
            return;
        }
        healthFlag -= damage;

        if (healthFlag > 0.001f)
        {
            // The parameter shadows the field of the same name, hence this.controlTime.
            this.controlTime = controlTime;
            if (type != ObjectType.ZOMBIE_L3 
                && !stateMachine.isInState(ZombieStateDizzy.getInstance()) 
                && !stateMachine.isInState(ZombieStateOnShoot.getInstance()) 
                && !stateMachine.isInState(ZombieStateAngry.getInstance()))
            {
                stateMachine.changeState(ZombieStateDizzy.getInstance());
            }
            MonoInstance<TutorialController>.instance.onGunnerZombieHit(this);
            updateHealthView();
        }
        else
        {
            disableCollider();
            if (type != ObjectType.ZOMBIE_L3) 
            {
                // Non-L3 zombies turn on granuleHide when they die from a shock wave.
                granuleHide.enabled = true;
            }
            stateMachine.changeState(ZombieStateDie.getInstance());
            MonoInstance<TaskSystem>.instance.onZombieDie(ZombieDieType.SHOCKWAVE, isBonusZombie);
            MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_DOWN);
        }
    }
    #endregion

    #region Action 内部各种死法相关动作
    /// <summary>
    /// 对于内部属性的处理
    /// 无论怎么死。都要走这段相关代码
    /// </summary>
    public virtual void onInternalDie()
    {
        // Makes the method idempotent: a second call only logs.
        if (hasDead)
        {
            if (GameController.isLog) 
            {
                Debug.Log("has dead");
            }
            return;
        }
        hasDead = true;
        EventManager.handleZombieDieEvent(this);
        // Self-exploding zombies never drop bonus items. Otherwise a drop happens with probability
        // probabilityBonus, using the tables from updateProperty.
        if(!isSelfExplode && MathHelper.isProbabilityTrue(probabilityBonus))
        {
            Vector3 pos = transform.position + Vector3.up * 1.5f;
            MonoInstance<GameStateController>.instance.onBonus(pos, bonusProbabilityList, bonusCountRangeList);
        }
        if (healthProgress != null)
        {
            MonoInstance<FactoryController>.instance.recycle(ObjectType.HEALTH_PROGRESS, healthProgress.gameObject);
        }
        // Returns the health bar to the pool and drops the reference, so updateHealthView would
        // take a fresh one.
        healthProgress = null;
        if (isBonusZombie) 
        {
            MonoInstance<TutorialController>.instance.onGunnerBonusZombieDie(transform);
        }
        // Frees the car seat only if one was taken, so another zombie can claim it.
        if (isOccupyCarPos) 
        {
            creator.inCarPosHelper.onQuitPos(this);
        }

        if (isVisible)
        {
            // The blood decal needs the zombie visible, within 25 units (625 squared) and quality
            // above LOW. The screen-blood effect also needs it within 5 units (25 squared).
            if (getPos().sqrMagnitude < 625f && GameQuality.qualityLevel > QualityLevel.LOW) 
            {
                MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_DECAL, transform.position + Vector3.up * 0.05f);

                if (getPos().sqrMagnitude < 25f) 
                {
                    MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_SCREEN);
                }
            }
        }
    }
    #endregion

    #region 血量条只有正常僵尸（非神秘道具以及自爆僵尸）被攻击时才会显示
    /// <summary>
    /// 血量条只有僵尸被攻击时才会显示
    /// </summary>
    public void updateHealthView()
    {
        // Bonus and L1 zombies never show a bar. Others take one from the pool on their first hit
        // and keep it until death or destroy.
        if (!isBonusZombie && type != ObjectType.ZOMBIE_L1)
        {
            if (healthProgress == null)
            {
                GameObject obj = MonoInstance<FactoryController>.instance.create(ObjectType.HEALTH_PROGRESS);
                healthProgress = obj.GetComponent<HealthProgress>();
                healthProgress.target = this.transform;
                healthProgress.upOffset = healthProgressYOffset;
            }
            healthProgress.updateProgress(healthFlag, property_health);
        }
    }

    #endregion

    #region override CollideObject OnDestroy
    /// <summary>
    /// Returns any held health bar to the pool so it is not lost with this object.
    /// </summary>
    public override void onDestroy()
    {
        if (healthProgress != null)
        {
            MonoInstance<FactoryController>.instance.recycle(ObjectType.HEALTH_PROGRESS, healthProgress.gameObject);
        }
        healthProgress = null;
    }
    #endregion


}
