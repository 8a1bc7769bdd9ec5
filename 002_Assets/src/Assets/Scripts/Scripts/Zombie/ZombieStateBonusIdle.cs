/*
 * One shared state object serves every bonus zombie, so the state keeps no per-zombie data. On
 * enter, the idle animation starts at a random point and runs at 0.3 speed, so bonus zombies
 * standing idle together don't move in step.
 */
using UnityEngine;

public class ZombieStateBonusIdle : State<Zombie>{
	
	private static ZombieStateBonusIdle instance;
	
	private ZombieStateBonusIdle(){
	}
	
	public static ZombieStateBonusIdle getInstance(){
		if(instance == null){
			instance = new ZombieStateBonusIdle();
		}
		return instance;
	}
	
	public override void enter(Zombie owner){
		var anim = owner.zombieAnim.blendIdle();
		anim.normalizedTime = Random.Range(0.0f, 1.0f);
		anim.speed = 0.3f;
	}
	public override void onMessage(Zombie owner, Telegram telegram){}
	public override void update(Zombie owner, float deltaTime){}
}
