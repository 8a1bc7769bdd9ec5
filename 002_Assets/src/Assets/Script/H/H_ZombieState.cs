/*
 * Defines the states of a highway zombie, each a lazily created singleton State<H_Zombie> with no
 * fields of its own, so one object serves every zombie and all per-zombie data lives on the owner.
 * A zombie flies to a hang point on the car, idles there, rubs or shakes the car, and in several
 * ways dies or drops off. Exits are driven by owner.stateMachine.timeInState, the current
 * animation length or owner.timeRegulator, and death states report to H_Collector and H_TaskSystem
 * with a die type. enter sets up the owner once and update runs every frame while the state is
 * current.
 */
using UnityEngine;

public class H_ZombieStateJumpFly : State<H_Zombie>
{
	static H_ZombieStateJumpFly instance;
	private H_ZombieStateJumpFly() //注意是private构造函数
	{
	}
	public static H_ZombieStateJumpFly getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateJumpFly();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.isMoving = false;
		// The start point is kept so update can detect when the zombie has passed its target.
		owner.jumpStartPos = owner.transform.position;
		Vector3 tmpTargetPos = owner.jumpTarget.position;
		owner.direction = (tmpTargetPos - owner.transform.position).normalized;
		// Expected flight time is distance over the same scaled speed update uses, e.g. direction
		// (0.6, 0, 0.8) gives a factor of 1 / 0.6, about 1.67, times jumpSpeed.
		owner.jumpFlyTime = (owner.jumpTarget.position - owner.transform.position).magnitude / (owner.jumpSpeed * Mathf.Abs(Mathf.Sqrt(owner.direction.x * owner.direction.x + owner.direction.z * owner.direction.z) / owner.direction.x));
		MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_JUMP);
		owner.hideAttackHint();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		Vector3 tmpTargetPos = owner.jumpTarget.position;
		// Direction is recomputed each frame because the hang point moves with the car.
		owner.direction = (tmpTargetPos - owner.transform.position).normalized;
		// The factor makes the sideways x speed equal jumpSpeed times the horizontal length of the
		// direction, whatever the forward component is.
		owner.transform.position += owner.direction * owner.jumpSpeed * deltaTime * Mathf.Abs(Mathf.Sqrt(owner.direction.x * owner.direction.x + owner.direction.z * owner.direction.z) / owner.direction.x);
		
		// When under 0.2 s of flight remain, the catch animation starts; jumpFlyTime is then set
		// to 100 so this fires only once.
		if (owner.jumpFlyTime - owner.stateMachine.timeInState < 0.2f)
		{
			owner.jumpFlyTime = 100f;
			owner.animCtrl.catchCar();
		}
		// Landing counts when the position is inside the car or when the dot product turns
		// negative, meaning the zombie has overshot the target as seen from its start.
		if (MonoInstance<H_Car>.instance.isPosInCar(owner.transform.position) || Vector3.Dot(owner.transform.position - tmpTargetPos, owner.jumpStartPos - tmpTargetPos) < 0)
		{
			MonoInstance<H_Car>.instance.onCatch(owner.isInLeft);
			owner.isMoving = false;
			// Parenting to the hang point with a zeroed local pose makes the zombie ride along
			// with the car.
			owner.transform.parent = owner.jumpTarget;
			owner.transform.localPosition = Vector3.zero;
			owner.transform.localRotation = Quaternion.identity;
			owner.stateMachine.changeState(H_ZombieStateCatchIdle.getInstance());
			MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_CATCH_CAR);
		}
	}
}

public class H_ZombieStateFakeJumpFly : State<H_Zombie>
{
	static H_ZombieStateFakeJumpFly instance;
	private H_ZombieStateFakeJumpFly() //注意是private构造函数
	{
	}
	public static H_ZombieStateFakeJumpFly getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateFakeJumpFly();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		// Flies straight along its current facing with no target and never leaves this state on
		// its own.
		owner.direction = owner.transform.forward;
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		owner.transform.position += owner.direction * owner.jumpSpeed * deltaTime;
	}
}

public class H_ZombieStateCatchIdle : State<H_Zombie>
{
	static H_ZombieStateCatchIdle instance;
	private H_ZombieStateCatchIdle() //注意是private构造函数
	{
	}
	public static H_ZombieStateCatchIdle getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateCatchIdle();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.animCtrl.catchIdle();
		owner.updateHealthView();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{

	}
}

public class H_ZombieStateRub : State<H_Zombie>
{
	static H_ZombieStateRub instance;
	private H_ZombieStateRub() //注意是private构造函数
	{
	}
	public static H_ZombieStateRub getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateRub();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.animCtrl.rub(owner.isInLeft);
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		// Leaves 0.1 s before the rub clip ends, e.g. a 1.2 s clip exits once timeInState passes
		// 1.1 s.
		if (owner.stateMachine.timeInState - owner.animCtrl.getCurrentLength() > -0.1f)
		{
			owner.stateMachine.changeState(H_ZombieStateCatchIdle.getInstance());
		}
	}
}

public class H_ZombieStateShake : State<H_Zombie>
{
	static H_ZombieStateShake instance;
	private H_ZombieStateShake() //注意是private构造函数
	{
	}
	public static H_ZombieStateShake getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateShake();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.animCtrl.shake();
		// The state lasts one timer period of 1 s before returning to CatchIdle.
		owner.timeRegulator.setTimePeriod(1f);
		owner.timeRegulator.reset();
		owner.isShakeOver = false;
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		// The car is shaken once, 0.3 s in, and isShakeOver stops repeats for the rest of the
		// state.
		if (!owner.isShakeOver && owner.stateMachine.timeInState > 0.3f)
		{
			owner.isShakeOver = true;
			MonoInstance<H_Car>.instance.onShake(owner.isInLeft);
		}
		if (owner.timeRegulator.isReady(deltaTime))
		{
			owner.stateMachine.changeState(H_ZombieStateCatchIdle.getInstance());
		}
	}
}

public class H_ZombieStateFailCatch : State<H_Zombie>
{
	static H_ZombieStateFailCatch instance;
	private H_ZombieStateFailCatch() //注意是private构造函数
	{
	}
	public static H_ZombieStateFailCatch getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateFailCatch();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		// A missed catch keeps its last direction and slows to a stop over the 0.5 s timer.
		owner.speedFlag = owner.jumpSpeed;
		owner.timeRegulator.setTimePeriod(0.5f);
		owner.timeRegulator.reset();
		owner.hasDie = true;
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		// With normalized timer time t, speed falls linearly from jumpSpeed to 0.
		owner.speedFlag = Mathf.Lerp(owner.jumpSpeed, 0f, owner.timeRegulator.getNormalizedTime());
		owner.transform.position += owner.direction * owner.speedFlag * deltaTime;
		// The height blend uses 2t, and Mathf.Lerp clamps it, so the zombie is on the ground from
		// halfway on.
		owner.transform.position = new Vector3(owner.transform.position.x, Mathf.Lerp(owner.transform.position.y, 0f, owner.timeRegulator.getNormalizedTime() * 2f), owner.transform.position.z);
		// Ground movement is switched back on once the timer is past halfway.
		if (owner.timeRegulator.getNormalizedTime() > 0.5f)
		{
			owner.isMoving = true;
		}
		if (owner.timeRegulator.isReady(deltaTime))
		{
			owner.stateMachine.changeState(H_ZombieStateFree.getInstance());
		}
	}
}

public class H_ZombieStateRubDie : State<H_Zombie>
{
	static H_ZombieStateRubDie instance;
	private H_ZombieStateRubDie() //注意是private构造函数
	{
	}
	public static H_ZombieStateRubDie getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateRubDie();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.animCtrl.rubDie(owner.isInLeft);
		owner.isMoving = true;
		// The zombie is released from its car hang and reparented under the creator, so it stays
		// behind as the car moves on.
		MonoInstance<H_Car>.instance.detachZombieFromHang(owner);
		owner.transform.parent = MonoInstance<H_ZombieCreator>.instance.transform;
		owner.playHitBlood();
		owner.hasDie = true;
		MonoInstance<H_Collector>.instance.onZombieDie(owner);
		owner.onInternalKilled();
		MonoInstance<H_TaskSystem>.instance.onZombieDie(H_ZombieDieType.RUB, owner.isBonusZombie);
		MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_SMASH);
		owner.createBloodDecal();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		// Each frame moves the height a fraction deltaTime * 10 of the way to the ground, e.g.
		// about a sixth per frame at 60 fps.
		owner.transform.position = new Vector3(owner.transform.position.x, Mathf.Lerp(owner.transform.position.y, 0f, deltaTime * 10f), owner.transform.position.z);
	}
}

public class H_ZombieStateThrowDie : State<H_Zombie>
{
	static H_ZombieStateThrowDie instance;
	private H_ZombieStateThrowDie() //注意是private构造函数
	{
	}
	public static H_ZombieStateThrowDie getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateThrowDie();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.animCtrl.rubDie(owner.isInLeft);
		owner.isMoving = true;
		MonoInstance<H_Car>.instance.detachZombieFromHang(owner);
		owner.transform.parent = MonoInstance<H_ZombieCreator>.instance.transform;
		owner.playHitBlood();
		owner.hasDie = true;
		owner.hideAttackHint();
		owner.onInternalKilled();

		// Only a speed-up throw counts toward the collector and task system; any other throw still
		// runs the shared kill handling above.
		if (owner.isSpeedUpThrow)
		{
			MonoInstance<H_Collector>.instance.onZombieDie(owner);
			MonoInstance<H_TaskSystem>.instance.onZombieDie(H_ZombieDieType.SPEED_UP_THROW, owner.isBonusZombie);
		}
		
		MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_THROW);
		owner.createBloodDecal();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		owner.transform.position = new Vector3(owner.transform.position.x, Mathf.Lerp(owner.transform.position.y, 0f, deltaTime * 10f), owner.transform.position.z);
	}
}

public class H_ZombieStateCarCollideThrowDie : State<H_Zombie>
{
	static H_ZombieStateCarCollideThrowDie instance;
	private H_ZombieStateCarCollideThrowDie() //注意是private构造函数
	{
	}
	public static H_ZombieStateCarCollideThrowDie getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateCarCollideThrowDie();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		// The landing point is 6 units ahead along the car's forward axis, flattened to ground
		// height.
		owner.targetThrowPos = owner.transform.position + MonoInstance<H_Car>.instance.transform.forward * 6f;
		owner.targetThrowPos = new Vector3(owner.targetThrowPos.x, 0f, owner.targetThrowPos.z);
		
		Vector3 dir = -MonoInstance<H_Car>.instance.transform.forward;
		// The body faces back along the car with a random turn of up to 10 degrees either way.
		dir = MathHelper.rotateDirection(dir, Random.Range(-10f, 10f));
		owner.targetThrowRotation = Quaternion.LookRotation(dir);
		
		owner.hideAttackHint();
		owner.animCtrl.throwDie();
		owner.isMoving = true;
		MonoInstance<H_Car>.instance.detachZombieFromHang(owner);
		owner.transform.parent = MonoInstance<H_ZombieCreator>.instance.transform;
		owner.playHitBlood();
		owner.hasDie = true;
		
		owner.onInternalKilled();
		MonoInstance<H_Collector>.instance.onZombieDie(owner);
		MonoInstance<H_TaskSystem>.instance.onZombieDie(H_ZombieDieType.CRASH_THROW, owner.isBonusZombie);
		
		MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_THROW);
		owner.createBloodDecal();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		// For the first 0.5 s, position and rotation ease toward the targets at rate deltaTime *
		// 5; afterwards the zombie is left where it is.
		if (owner.stateMachine.timeInState < 0.5f)
		{
			owner.transform.position = Vector3.Lerp(owner.transform.position, owner.targetThrowPos, deltaTime * 5f);
			owner.transform.rotation = Quaternion.Lerp(owner.transform.rotation, owner.targetThrowRotation, deltaTime * 5);
		}
	}
}

public class H_ZombieStateCollisionCar : State<H_Zombie>
{
	static H_ZombieStateCollisionCar instance;
	private H_ZombieStateCollisionCar() //注意是private构造函数
	{
	}
	public static H_ZombieStateCollisionCar getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateCollisionCar();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.isMoving = false;
		owner.hideAttackHint();
		owner.animCtrl.collsionCar();
		owner.transform.rotation = Quaternion.identity;
		owner.playHitBlood();
		owner.speed = 20f;
		
		// Even odds: the mesh is hidden and a smash effect spawned, or the body stays visible;
		// both branches play the same smash sound.
		if (Random.Range(0, 2) == 0)
		{
			owner.skinRenders.enabled = false;
			MonoInstance<FactoryController>.instance.create(ObjectType.ZOMBIE_SMASH, owner.transform.position);
			MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_SMASH);
		}
		else
		{
			MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_SMASH);
		}
		owner.hasDie = true;
		owner.onInternalKilled();
		MonoInstance<H_Collector>.instance.onZombieDie(owner);
		MonoInstance<H_TaskSystem>.instance.onZombieDie(H_ZombieDieType.CAR_COLLIDE, owner.isBonusZombie);
		owner.createBloodDecal();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		float tmpZ = owner.transform.position.z - deltaTime * owner.speed;
		// The body is pushed toward negative z at speed 20 while its height eases toward 3.
		owner.transform.position = new Vector3(owner.transform.position.x, Mathf.Lerp(owner.transform.position.y, 3f, deltaTime * 5f), tmpZ);
		// Once more than 1 s has passed in this state, the health bar is hidden and the zombie
		// goes back to the creator.
		if (owner.stateMachine.timeInState > 1f)
		{
			owner.hideHealthProgress();
			MonoInstance<H_ZombieCreator>.instance.recycle(owner);
		}
	}
}

public class H_ZombieStateOnShoot : State<H_Zombie>
{
	static H_ZombieStateOnShoot instance;
	private H_ZombieStateOnShoot() //注意是private构造函数
	{
	}
	public static H_ZombieStateOnShoot getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateOnShoot();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.animCtrl.getBullet();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
		// A zombie marked to jump asks the car for a free hang on its side when canJumpCatch
		// allows it.
		if (owner.willJump && owner.canJumpCatch())
		{
			owner.jumpTarget = MonoInstance<H_Car>.instance.getZombieHang(owner.isInLeft, owner);
			if (owner.jumpTarget != null)
			{
				owner.stateMachine.changeState(H_ZombieStateJump.getInstance());
			}
			else
			{
				// With no hang free, willJump is cleared, so later frames fall through to the
				// hit-animation exit instead of asking again.
				owner.willJump = false;
			}
		}
		else
		{
			// When the hit clip is within 0.1 s of its end, the zombie returns to the state it was
			// in before being shot.
			if (owner.stateMachine.timeInState - owner.animCtrl.getCurrentLength() > -0.1f)
			{
				owner.stateMachine.backToPreState();
			}
		}
	}
}


public class H_ZombieStateOnShootDie : State<H_Zombie>
{
	static H_ZombieStateOnShootDie instance;
	private H_ZombieStateOnShootDie() //注意是private构造函数
	{
	}
	public static H_ZombieStateOnShootDie getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateOnShootDie();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
		owner.animCtrl.shootDie();
		owner.hasDie = true;
		owner.onInternalKilled();
		MonoInstance<H_Collector>.instance.onZombieDie(owner);
		MonoInstance<H_TaskSystem>.instance.onZombieDie(H_ZombieDieType.SHOOT, owner.isBonusZombie);
		owner.hideAttackHint();
		// Even odds between a smash effect with the mesh hidden and a plain fall with the down
		// sound.
		if (Random.Range(0, 2) == 0)
		{
			owner.skinRenders.enabled = false;
			MonoInstance<FactoryController>.instance.create(ObjectType.ZOMBIE_SMASH, owner.transform.position);
			MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_SMASH);
		}
		else
		{
			MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_DOWN);
		}
		owner.createBloodDecal();
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
	}
}

/// <summary>
/// No-op state entered after a failed catch; it does nothing until another state is set on the
/// owner.
/// </summary>
public class H_ZombieStateFree : State<H_Zombie>
{
	static H_ZombieStateFree instance;
	private H_ZombieStateFree() //注意是private构造函数
	{
	}
	public static H_ZombieStateFree getInstance()
	{
		//如果该类没有被实例化则新建一个,否则直接返回
		if (instance == null)
		{
			instance = new H_ZombieStateFree();
		}
		return instance;
	}
	
	public override void enter(H_Zombie owner)
	{
	}
	
	public override void onMessage(H_Zombie owner, Telegram telegram)
	{
	}
	
	public override void update(H_Zombie owner, float deltaTime)
	{
	}
}
