/*
 * Drives one pooled highway zombie: reset loads its stats and picks its starting state, and its
 * own StateMachine runs states such as Stand, Jump and Shake each frame. Damage arrives through
 * onShoot, trigger contact with road blocks and throws. Each one lowers healthFlag or forces a
 * death state, and updateHealthView keeps a factory-made health bar in step. H_ZombieCreator
 * places the zombie and sets isInLeft and isBonusZombie before calling reset. It takes the zombie
 * back through onMoveOver or recycleZombie. Bonus zombies never jump, show no health bar and start
 * in BonusIdle.
 */
using UnityEngine;

public class H_Zombie : H_MovableObject {

    const int COLLIDE_DAMAGE = 25;

    public int property_health = 2;
    public float shakePowerStep = 0.5f;
    /// <summary>
    /// Per-zombie timer that the shared singleton states reconfigure on enter, since one state
    /// object serves every zombie.
    /// </summary>
    public Regulator timeRegulator = new Regulator(1);

    public bool willJump = true;
    
    public float probabilityBonus = 0.5f;
    /// <summary>
    /// Defaults used unless stats come from the data store; they are passed to onBonus when a kill
    /// drops a bonus.
    /// </summary>
    public float[] bonusProbabilityList = {0.5f,0.2f,0.1f,0.1f,0.1f};
    public Vector2[] bonusCountRangeList = {new Vector2(2,5),new Vector2(2,5),new Vector2(2,5),new Vector2(2,5),new Vector2(2,5)};

    /// <summary>
    /// Current health, counting down from property_health; it can go below zero.
    /// </summary>
    public int healthFlag;
    public float shakePowerTotal;

    public int type;

    public StateMachine<H_Zombie> stateMachine;
    public H_ZombieAnimation animCtrl;

    public float jumpSpeed;
    public float maxJumpDistance;
    public float distanceStartToCalcJump;

    public Transform carTransform;


    public bool canRealCatch;

    //for realtime data
    public Vector3 startPos;
    public Vector3 direction;
    public float speedFlag;
    public bool isShakeOver;
    public Transform jumpTarget;

    public bool isInLeft;

    public ParticleSystem bloodParticle;
    public bool isBonusZombie;
    public bool hasDie;

    public HealthProgress healthProgress;

    bool hasEnterDistance = false;
    float distanceToEvent = 30;

    //for realtime data
    public float jumpFlyTime;
    public bool isSpeedUpThrow;
    public Vector3 targetThrowPos;
    public Quaternion targetThrowRotation;
       

    Vector2 zOffsetCatchCarRange = new Vector2(20,30);
    //for realtime data
    public SkinnedMeshRenderer skinRenders;
    public GameObject attackHint;
    float zOffsetCatchCar;

    public Material[] mats;

    public Vector3 jumpStartPos;
    //for realtime data
    float lastUpdateSpeedTime;

    void Awake()
    {
        // Built once per instance; reset only reinitialises its state.
        stateMachine = new StateMachine<H_Zombie>(this);
    }

    public void reset()
    {
        if (GameController.isPropertyGetFromDataStore)
        {
            H_ZombieProperty property;
            if (!MonoInstance<H_GameStateController>.instance.isEndless)
            {
                // Career mode looks up stats by type alone; endless mode also passes the current
                // endless stage.
                property = H_Data.getZombieProperty(type);
            }
            else
            {
                property = H_Data.getZombieProperty(type, MonoInstance<H_GameStateController>.instance.endlessStage);
            }
            property_health = property.health;

            shakePowerStep = property.shakePowerStep;

            probabilityBonus = property.probabilityBonus;
            bonusProbabilityList = property.bonusProbabilityList;
            bonusCountRangeList = property.bonusCountRangeList;
        }

        carTransform = MonoInstance<H_Car>.instance.carRoot;

        willJump = true;
        if (isBonusZombie)
        {
            willJump = false;
        }

        isMoving = true;
        // startPos is captured from the current position, so callers must call setPos first.
        startPos = transform.position;
        healthFlag = property_health;
        shakePowerTotal = 0;

        speed = 0;

        hasDie = false;

        fixFaceDirection();

        animCtrl.reset();
        if (isBonusZombie)
        {
            stateMachine.initState(H_ZombieStateBonusIdle.getInstance());
        }
        else
        {
            stateMachine.initState(H_ZombieStateStand.getInstance());
            if (attackHint != null)
            {
                attackHint.animation.Play();
            }
        }
        hasEnterDistance = false;

        isSpeedUpThrow = true;
        skinRenders.enabled = true;
        // Each zombie draws its own catch distance, between 20 and 30 units ahead of the car,
        // which canJumpCatch uses.
        zOffsetCatchCar = Random.Range(zOffsetCatchCarRange.x, zOffsetCatchCarRange.y);

        if (mats != null && mats.Length > 0)
        {
            skinRenders.sharedMaterial = mats[Random.Range(0, mats.Length)];
        }
    }

    void Update()
    {
        base.Update();

        stateMachine.update(Time.deltaTime);

        if (!hasEnterDistance)
        {
            // Fires once per reset, on the first frame the zombie is nearer than z 30, and
            // notifies the tutorial whatever kind the zombie is.
            if (transform.position.z < distanceToEvent)
            {
                hasEnterDistance = true;
                MonoInstance<TutorialController>.instance.onHighwayAppearBonusZombie(transform);
            }
        }
    }

    public void hideAttackHint()
    {
        if (attackHint != null)
        {
            attackHint.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Returns true only while the zombie is between 15 units and its drawn zOffsetCatchCar ahead
    /// of the car, and at least 1.5 units out on its own side. With zOffsetCatchCar 25, a left
    /// zombie 22 ahead at x offset -3 qualifies, one at -1 doesn't, and at high car speed none do.
    /// A true result also sets canRealCatch, which the jump state reads.
    /// </summary>
    public bool canJumpCatch()
    {
        if (MonoInstance<H_Car>.instance.isHighSpeed)
        {
            return false;
        }

        float zoffset = transform.position.z - carTransform.position.z;
        if (zoffset < zOffsetCatchCarRange.x - 5)
        {
            return false;
        }

        if (zoffset < zOffsetCatchCar)
        {
            Vector3 offset = transform.position - (carTransform.position);
            if (isInLeft)
            {
                if (offset.x > -1.5f)
                {
                    return false;
                }
            }
            else
            {
                if (offset.x < 1.5f)
                {
                    return false;
                }
            }
            canRealCatch = true;
            return true;
        }
        return false;
    }

    public void playHitBlood()
    {
        if (bloodParticle != null)
        {
            bloodParticle.Play();
        }
    }
    public void createBloodDecal()
    {
        if (GameQuality.qualityLevel > QualityLevel.LOW)
        {
            MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_DECAL, new Vector3(transform.position.x, 0.1f, transform.position.z));
        }
    }

    public void doShake()
    {
        if (stateMachine.isInState(H_ZombieStateCatchIdle.getInstance()))
        {
            stateMachine.changeState(H_ZombieStateShake.getInstance());
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (hasDie)
        {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("H_RoadBlock"))
        {

            // Road blocks hurt only attack zombies whose parent is no longer the creator, and not
            // during Rub. With health 2 and car damage 1, the first hit leaves 1 and enters Rub; a
            // later hit reaches 0 and enters RubDie.
            if (!isBonusZombie && transform.parent != MonoInstance<H_ZombieCreator>.instance.transform && !stateMachine.isInState(H_ZombieStateRub.getInstance()))
            {
                healthFlag -= MonoInstance<H_Car>.instance.property_damage;
                if (healthFlag <= 0)
                {
                    stateMachine.changeState(H_ZombieStateRubDie.getInstance());
                }
                else
                {
                    stateMachine.changeState(H_ZombieStateRub.getInstance());

                    MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_HIT);
                }

                updateHealthView();
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("H_Car"))
        {
            // Only zombies in Stand or BonusIdle react to touching the car; zombies in any other
            // state ignore the contact.
            if (stateMachine.isInState(H_ZombieStateStand.getInstance()) || stateMachine.isInState(H_ZombieStateBonusIdle.getInstance()))
            {
                stateMachine.changeState(H_ZombieStateCollisionCar.getInstance());
            }
        }
    }

    public override void onMoveOver()
    {
        hideHealthProgress();
        MonoInstance<H_ZombieCreator>.instance.recycle(this);
    }

    /// <summary>
    /// Death needs only healthFlag at or below 0. A surviving zombie plays the hit reaction only
    /// from Stand or BonusIdle, and the hit sound plays either way.
    /// </summary>
    public void onShoot(int damage)
    {
        if (hasDie)
        {
            return;
        }
        healthFlag -= damage;
        updateHealthView();
        if (healthFlag <= 0)
        {
            stateMachine.changeState(H_ZombieStateOnShootDie.getInstance());
        }
        else
        {
            if (stateMachine.isInState(H_ZombieStateStand.getInstance()) || stateMachine.isInState(H_ZombieStateBonusIdle.getInstance()))
            {
                stateMachine.changeState(H_ZombieStateOnShoot.getInstance());
            }
        }
        MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_HIT);
    }
    public void onThrow(bool _isSpeedUpThrow)
    {
        // The flag is stored even for a dead zombie; onInternalKilled reads it later to decide
        // whether a bonus may drop.
        isSpeedUpThrow = _isSpeedUpThrow;
        if (!hasDie)
        {
            stateMachine.changeState(H_ZombieStateThrowDie.getInstance());
        }
    }
    public void onCarCollideThrow()
    {
        if (!hasDie)
        {
            stateMachine.changeState(H_ZombieStateCarCollideThrowDie.getInstance());
        }
    }
    public void fixFaceDirection()
    {
        if (isBonusZombie)
        {
            transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);
        }
        else
        {
            if (isInLeft)
            {
                transform.eulerAngles = new Vector3(0, 90, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, -90, 0);
            }

        }
    }

    public void setPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public void hideHealthProgress()
    {
        if (healthProgress != null)
        {
            MonoInstance<FactoryController>.instance.recycle(ObjectType.HEALTH_PROGRESS, healthProgress.gameObject);
            healthProgress.target = null;
            healthProgress = null;
        }
    }

    public void recycleZombie()
    {
        hideHealthProgress();
        // Reparented under the creator before recycling, which onMoveOver doesn't do.
        transform.parent = MonoInstance<H_ZombieCreator>.instance.transform;
        MonoInstance<H_ZombieCreator>.instance.recycle(this);
    }

    public void onInternalKilled()
    {
        // Drops a bonus 1.5 units above the zombie with chance probabilityBonus, and only while
        // isSpeedUpThrow is set; reset sets it true and onThrow may clear it.
        if (isSpeedUpThrow)
        {
            if (MathHelper.isProbabilityTrue(probabilityBonus))
            {
                Vector3 createPos = transform.position + Vector3.up * 1.5f;
                MonoInstance<H_GameStateController>.instance.onBonus(createPos, bonusProbabilityList, bonusCountRangeList);
            }
        }
        hideHealthProgress();
    }

    /// <summary>
    /// On first damage, fetches a bar from the factory that follows this transform at twice its
    /// vertical scale above it. Skipped for bonus zombies and once the car has died.
    /// </summary>
    public void updateHealthView()
    {
        if (!isBonusZombie && !MonoInstance<H_Car>.instance.hasDie)
        {
            if (healthProgress == null)
            {
                GameObject pregressObj = MonoInstance<FactoryController>.instance.create(ObjectType.HEALTH_PROGRESS);
                healthProgress = pregressObj.GetComponent<HealthProgress>();
                healthProgress.target = transform;
                healthProgress.upOffset = 2 * transform.localScale.y;
            }
            healthProgress.updateProgress(healthFlag, property_health);
        }
    }
}
