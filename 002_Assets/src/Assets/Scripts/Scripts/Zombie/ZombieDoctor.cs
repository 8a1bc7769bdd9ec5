/*
 * On death, after the usual zombie death handling, this zombie gives the car healthAdd health.
 */
using UnityEngine;

public class ZombieDoctor : Zombie{
	
	public float healthAdd = 20;
	
	public override void onInternalDie(){
		base.onInternalDie();
		
		MonoInstance<Car>.instance.addHealth(healthAdd);
	}
}
