/*
 * A destructible CollideObject: health is the configured maximum and healthFlag is what remains,
 * refilled by Start and reset. Shots and explosions subtract damage. The hit that takes healthFlag
 * to zero or below calls onInternalOver, which may spawn overCreateType and then recycles the
 * object through FactoryController. Smaller hits spawn an effect and start the flash. Hits are
 * ignored once healthFlag is at or below zero.
 */
using UnityEngine;

public class AccessedSceneObject : CollideObject {
	public int health;
	
	protected float healthFlag;
	
	public float damageRange = 3.0f;
	public float damage = 10;
	public ObjectType overCreateType;

	public float aimWidth = 0.5f;
	public float aimHeight = 1.0f;

	public ObjectFlash flash;
	
	// Use this for initialization
	void Start () {
		this.healthFlag = this.health;
	}
	
	public override void reset(){
		this.healthFlag = this.health;
	}
	
	public override void onShoot(Vector3 point, float damage){
		if(this.healthFlag <= 0){
			return;
		}
		
		this.healthFlag -= damage;
		
		if(this.healthFlag <= 0){
			this.onInternalOver();
		}else{
			this.onInternalHited(this.particleType, point);
		}
	}
	
	public override void onExplosion(Vector3 velocity, float damage){
		if(this.healthFlag <= 0){
			return;
		}
		
		this.healthFlag -= damage;
		
		if(this.healthFlag <= 0){
			this.onInternalOver();
		}else{
			// NULL_START means no hit effect is spawned, so an explosion only triggers the flash.
			this.onInternalHited(ObjectType.NULL_START, this.transform.position);
		}
	}

	#region protected
	protected virtual void onInternalOver(){
		if(overCreateType != ObjectType.NULL_START){
			MonoInstance<FactoryController>.instance.create(this.overCreateType, this.transform.position);
		}
		
		MonoInstance<FactoryController>.instance.recycle(this.type, this.gameObject);
	}
	
	protected virtual void onInternalHited(ObjectType effectType, Vector3 point){
		if(effectType != ObjectType.NULL_START){
			MonoInstance<FactoryController>.instance.create(effectType, point);
		}

		if(this.flash != null){
			this.flash.startFlash();
		}
	}
	
	protected virtual void onInternalKillOther(CollideObject co){
		
	}
	
	protected void explosion(){
		Vector3 center = this.transform.position;

		Collider[] cs = Physics.OverlapSphere(center, this.damageRange);
		
		for(int i = 0;i < cs.Length;i++){
			CollideObject co = cs[i].GetComponent<CollideObject>();
			
			if(co != null){
				this.onInternalKillOther(co);

				// The push vector runs from the blast center to the target, and damage is scaled
				// by Rocket.calcDamageFacotr for that target and damageRange.
				co.onExplosion(co.transform.position - center, this.damage * Rocket.calcDamageFacotr(center, co, this.damageRange));
			}
		}

		// The test uses squared length against 400, so a blast within 20 units of the world origin
		// passes false and one farther away passes true.
		if(center.sqrMagnitude < 20 * 20){
			MonoInstance<CameraController>.instance.shakeExplode(false);
		}else{
			MonoInstance<CameraController>.instance.shakeExplode(true);
		}

		MonoInstance<AudioController>.instance.play(AudioType.EXPLODE);
	}
	#endregion
}
