/*
 * Moves a zombie along its path points. Per-zombie data sits on the owner, because all zombies
 * share this one state object. The arrival check is timed by timeRegulator. At a middle point the
 * zombie advances to the next point and goes to Turn, which later comes back to Walk. At the last
 * point it attacks, or it self-explodes if it is an L1 zombie that is already set to explode,
 * holds no car slot, or is angry. This same arrival logic runs both in enter and in update.
 */
using UnityEngine;

//行走行为：
//if 当前目标点 == 最终目标点。攻击
//else if 经过附近点。改变到下个点
public class ZombieStateWalk : State<Zombie>{
	
	private static ZombieStateWalk instance;
	
	private ZombieStateWalk(){
	}
	
	public static ZombieStateWalk getInstance(){
		if(instance == null){
			instance = new ZombieStateWalk();
		}
		return instance;
	}
	
	public override void enter(Zombie owner){
		// If the zombie is already at the target on entry, it resolves arrival at once and skips
		// the move setup.
		if(owner.pathHelper.isArriveTarget(owner.getPos())){
			//此时已经接近出入口点 直接向下个点移动或者开始攻击
			if(owner.pathHelper.isFinish()){
				owner.hasArriveCar = true;
				if(owner.type == ObjectType.ZOMBIE_L1){
					if(owner.willSelfExplode || !owner.isOccupyCarPos || owner.hasAngry){
						owner.willSelfExplode = true;
						owner.stateMachine.changeState(ZombieStateSelfExplode.getInstance());
					}
					else{
						owner.stateMachine.changeState(ZombieStateAttack.getInstance());
					}
				}
				else{
					owner.stateMachine.changeState(ZombieStateAttack.getInstance()); 
				}
			}
			else{
				owner.pathHelper.setToNext();
				owner.stateMachine.changeState(ZombieStateTurn.getInstance());
			}
			return;
		}
		
		// The check period gets shorter as the zombie gets faster. For example, property_speed 2
		// gives 0.05 s.
		owner.timeRegulator.setTimePeriod(0.1f / owner.property_speed);
		owner.timeRegulator.reset();
		if(owner.hasAngry){
			// Angry L3 zombies go 2× speed and make a step sound every 0.7 s. Other angry zombies
			// go 3×.
			if(owner.type == ObjectType.ZOMBIE_L3){
				owner.timeRegulator2.setTimePeriod(0.7f);
				owner.speed = owner.property_speed * 2;
			}else{
				owner.speed = owner.property_speed * 3;
			}
			owner.zombieAnim.blendRun();
		}
		else{
			owner.speed = owner.property_speed;
			owner.zombieAnim.blendWalk();
		}
		
		owner.direction = (owner.pathHelper.targetPos - owner.getPos())
				.normalized;
		// Snaps to face the target. This also finishes any turn that Turn left incomplete.
		owner.transform.rotation = Quaternion.LookRotation(owner.direction);
		owner.isInMove = true;
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void exit(Zombie owner){
		owner.isInMove = false;
	}
	public override void update(Zombie owner, float deltaTime){
		if(owner.timeRegulator.isReady(deltaTime) && owner.pathHelper.isArriveTarget(owner.getPos())){
			if(owner.pathHelper.isFinish()){
				owner.hasArriveCar = true;
				if(owner.type == ObjectType.ZOMBIE_L1){
					if(owner.willSelfExplode || !owner.isOccupyCarPos || owner.hasAngry){
						owner.willSelfExplode = true;
						owner.stateMachine.changeState(ZombieStateSelfExplode.getInstance());
					}
					else{
						owner.stateMachine.changeState(ZombieStateAttack.getInstance());
					}
				}
				else{
					owner.stateMachine.changeState(ZombieStateAttack.getInstance()); 
				}
			}
			else{
				owner.pathHelper.setToNext();
				owner.stateMachine.changeState(ZombieStateTurn.getInstance());
			}
		}
		
		// timeRegulator2 ticks only for L3 zombies, for the boss step sound.
		if(owner.type == ObjectType.ZOMBIE_L3){
			if(owner.timeRegulator2.isReady(deltaTime)){
				MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_BOSS_STEP);
			}
		}
	}
}
