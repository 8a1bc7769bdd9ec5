/*
 * Zombie states with one shared instance each. Any data kept across frames lives on the owner:
 * startColor, turnFlag, selfExplodeTimeFlag, and the owner's state-machine timer. Angry tints the
 * zombie for 0.5 s, then goes to Walk or Attack. OnShoot and Dizzy wait, then return to the
 * previous state. Turn rotates for 1 s, then goes to Walk. SelfExplode hits the car once after 2 s
 * and recycles the zombie. Attack hits the car on a timer. Die recycles the zombie after 2 s.
 */
using UnityEngine;

public class ZombieStateAngry : State<Zombie>{
	private static ZombieStateAngry instance;
	
	private ZombieStateAngry(){
	}
	
	public static ZombieStateAngry getInstance(){
		if(instance == null){
			instance = new ZombieStateAngry();
		}
		return instance;
	}
	
	private const float angryTime = 0.5f;
	
	public override void enter(Zombie owner){
		owner.speed = 0;
		owner.zombieAnim.angry();
		// Saves the current colour so the tint can blend away from it.
		owner.startColor = owner.zombieRender.material.color;
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	
	public override void exit(Zombie owner){
		//引导
		if(owner.animRunHint != null){
			owner.animRunHint.Stop();
			owner.animRunHint.gameObject.active = false;
		}
	}
	
	public override void update(Zombie owner, float deltaTime){
		// Color.Lerp clamps t, so once timeInState passes 0.5 s the colour stays at angryColor.
		owner.zombieRender.material.color = Color.Lerp(owner.startColor, owner.angryColor, 
			owner.stateMachine.timeInState / angryTime);
		
		if(owner.animRunHint != null && !owner.animRunHint.gameObject.active){
			if(owner.stateMachine.timeInState > 0.2f){
				owner.animRunHint.gameObject.active = true;
				owner.animRunHint.Play();
			}
		}
		
		// Returns to Walk if the zombie hasn't reached the car, and resumes Attack if it has.
		if(owner.stateMachine.timeInState > angryTime){
			if(!owner.hasArriveCar){
				owner.stateMachine.changeState(ZombieStateWalk.getInstance());
			}
			else{
				owner.stateMachine.changeState(ZombieStateAttack.getInstance());
			}
		}
	}
}

public class ZombieStateOnShoot : State<Zombie>{
	
	private static ZombieStateOnShoot instance;
	
	private ZombieStateOnShoot(){
	}
	
	public static ZombieStateOnShoot getInstance(){
		if(instance == null){
			instance = new ZombieStateOnShoot();
		}
		return instance;
	}
	
	public override void enter(Zombie owner){
		owner.speed = 0;
		owner.zombieAnim.getBullet();
		
		// The timer period is the hit animation's length, so the previous state resumes once the
		// animation ends.
		owner.timeRegulator.setTimePeriod(owner.zombieAnim.getCurrentLength());
		owner.timeRegulator.reset();
		MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_HIT);
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void update(Zombie owner, float deltaTime){
		if(owner.timeRegulator.isReady(deltaTime)){
			owner.stateMachine.backToPreState();
		}
	}
}

public class ZombieStateTurn : State<Zombie>{
	private static ZombieStateTurn instance;
	
	private ZombieStateTurn(){
	}
	
	public static ZombieStateTurn getInstance(){
		if(instance == null){
			instance = new ZombieStateTurn();
		}
		return instance;
	}
	
	public override void enter(Zombie owner){
		// Half speed during the turn.
		owner.speed = owner.property_speed * 0.5f;
		owner.direction = (owner.pathHelper.targetPos - owner.getPos())
				.normalized;
		owner.turnFlag = 0;
	}
	
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void update(Zombie owner, float deltaTime){
		owner.turnFlag += deltaTime;
		// Eases toward the direction; it may not be fully turned when the state ends.
		owner.transform.rotation = Quaternion.Lerp(owner.transform.rotation, Quaternion.LookRotation(owner.direction), deltaTime * 5);
		// Always moves on after 1 s. Walk.enter then snaps the zombie to face its target.
		if(owner.turnFlag > 1){
			owner.stateMachine.changeState(ZombieStateWalk.getInstance());
		}
	}
}

public class ZombieStateSelfExplode : State<Zombie>{
	private static ZombieStateSelfExplode instance;
	public static ZombieStateSelfExplode getInstance(){
		if(instance == null){
			instance = new ZombieStateSelfExplode();
		}
		return instance;
	}
	
	const float delayTime = 2;
	
	public override void enter(Zombie owner){
		// The guard keeps the countdown and the start colour when the state is entered again, so a
		// zombie that leaves this state and comes back doesn't start its 2 s over.
		if(!owner.hasStartSelfExplode){
			owner.selfExplodeTimeFlag = 0;
			owner.hasStartSelfExplode = true;
			owner.startColor = owner.zombieRender.material.color;
		}
			
		
		owner.speed = 0;
		owner.zombieAnim.blendSelfExplode();
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void update(Zombie owner, float deltaTime){
		
		owner.selfExplodeTimeFlag += deltaTime;
		owner.zombieRender.material.color = Color.Lerp(owner.startColor, owner.angryColor, 
			owner.selfExplodeTimeFlag / delayTime);
			
		//指定方向
		if(!owner.hasFinnalFixedDirection && owner.selfExplodeTimeFlag < 1){
			owner.transform.rotation = Quaternion
				.Lerp(owner.transform.rotation, 
				Quaternion.LookRotation(owner.creator.finnalFaceDirection), deltaTime * 5);
		}
		else{
			owner.hasFinnalFixedDirection = true;
		}
		
		// A single hit of property_dps × 8. For example, dps 5 deals 40. onInternalDie runs before
		// the effects and before the zombie is recycled.
		if(owner.selfExplodeTimeFlag > delayTime){
			
			owner.isSelfExplode = true;
			MonoInstance<Car>.instance.onAttacked(owner.property_dps * 8);
			owner.onInternalDie();
			MonoInstance<FactoryController>.instance.create(ObjectType.ZOMBIE_SMASH,owner.headPoint.position);
			MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_BLOOD_BIG, owner.transform.position + Vector3.up * 1.5f);
			
			MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_DIE_SMASH);
			MonoInstance<AudioController>.instance.play(AudioType.EXPLODE_LITTLE);
			
			MonoInstance<FactoryController>.instance.recycle(owner.type,owner.gameObject);
			//引导
			MonoInstance<TaskSystem>.instance.onZombieSelfExplode();
			
			//震荡
			MonoInstance<CameraController>.instance.shakeExplode(true);
			//bloodScreen
			UIPlaying.instance.flashScreenBlood();
		}
	}
}

//攻击状态
public class ZombieStateAttack : State<Zombie>{
	private static ZombieStateAttack instance;
	
	private ZombieStateAttack(){
	}
	
	public static ZombieStateAttack getInstance(){
		if(instance == null){
			instance = new ZombieStateAttack();
		}
		return instance;
	}
	
	const float delayTime = 1;
	
	
	public override void enter(Zombie owner){
		
		owner.speed = 0;
		var hitAni = owner.zombieAnim.blendAttack();
		owner.timeRegulator.reset();
		// When angry, the animation runs 1.2× and hits come faster. For example, attackRate 1.5
		// gives one hit every 1.25 s.
		if(owner.hasAngry){
			hitAni.speed = 1.2f;
			owner.timeRegulator.setTimePeriod(owner.property_attackRate / 1.2f);
		}else{
			hitAni.speed = 1;
			owner.timeRegulator.setTimePeriod(owner.property_attackRate);
		}
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void update(Zombie owner, float deltaTime){
		if(!owner.hasFinnalFixedDirection && owner.stateMachine.timeInState < 1){
			owner.transform.rotation = Quaternion
				.Lerp(owner.transform.rotation, 
				Quaternion.LookRotation(owner.creator.finnalFaceDirection), deltaTime * 5);
		}
		else{
			owner.hasFinnalFixedDirection = true;
		}
		if(owner.timeRegulator.isReady(deltaTime)){
			// Each hit deals dps × attackRate, so a zombie that isn't angry averages dps per
			// second. For example, dps 10 and rate 2 deal 20 every 2 s. Angry, that becomes 20
			// every ≈1.67 s, or 12 per second.
			MonoInstance<Car>.instance.onAttacked(owner.property_dps * owner.property_attackRate);
			// L3 hits shake the camera harder and flash the blood overlay.
			if(owner.type == ObjectType.ZOMBIE_L3){
				MonoInstance<CameraController>.instance.shakeExplode(false);
				UIPlaying.instance.flashScreenBlood();
			}
			else{
				MonoInstance<CameraController>.instance.shakeDamaged();
			}
		}
	}
}

public class ZombieStateDie : State<Zombie>{
	private static ZombieStateDie instance;
	
	private ZombieStateDie(){
	}
	
	public static ZombieStateDie getInstance(){
		if(instance == null){
			instance = new ZombieStateDie();
		}
		return instance;
	}
	public override void enter(Zombie owner){
		owner.speed = 0;
		owner.zombieAnim.die();
		// Death handling runs at once on entering the state. The object stays for 2 s so the death
		// animation can play.
		owner.onInternalDie();
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void update(Zombie owner, float deltaTime){
		if(owner.stateMachine.timeInState > 2.0f){
			MonoInstance<FactoryController>.instance.recycle(owner.type, owner.gameObject);
		}
	}
}

public class ZombieStateDizzy : State<Zombie>{
	
	private static ZombieStateDizzy instance;
	
	private ZombieStateDizzy(){
	}
	
	public static ZombieStateDizzy getInstance(){
		if(instance == null){
			instance = new ZombieStateDizzy();
		}
		return instance;
	}
	
	public override void enter(Zombie owner){
		owner.speed = 0;
		owner.zombieAnim.blendDizzy();
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void update(Zombie owner, float deltaTime){
		// How long the zombie stays dizzy comes from owner.controlTime, set outside this state.
		if(owner.stateMachine.timeInState > owner.controlTime){
			owner.stateMachine.backToPreState();
		}
	}
}
