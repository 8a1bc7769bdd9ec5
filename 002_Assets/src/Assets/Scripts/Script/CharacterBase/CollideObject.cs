/*
 * Base for hittable parts. Every damage handler forwards to parent, so hits on any child part
 * travel up the chain to the root, and subclasses override handlers to actually apply damage.
 * disableCollider and enableCollider recurse down childColliders, so one call toggles a whole
 * hierarchy. getCenter resolves to the root and uses its collider bounds or the average of its
 * children's.
 */
using UnityEngine;

public class CollideObject : ObjectBase {

	public CollideObject parent;
	public CollideObject[] childColliders;
	public ObjectType particleType;
	public bool isStaticScene;
	public ZombieDieType dieType;

	//射击碰撞语音
	public virtual void onShoot(Vector3 point,float damage){
		if(parent!=null){
			parent.onShoot(point,damage);
		}else{
			if(isStaticScene)
				FactoryController.instance.create(particleType,point);
		}
		
		AudioController.instance.play(AudioType.SHOOT_LAND);
	}
	
	//爆炸碰撞
	public virtual void onExplosion(Vector3 velocity,float damage){
		if(parent!=null){
			parent.onExplosion(velocity,damage);
		}
	}
	
	//烧伤
	public virtual void onFlameBurn(float damage){
		if(parent!=null){
			parent.onFlameBurn(damage);
		}
	}
	
	//电伤
	public virtual void onElectricityShock(float damage,float dizzyTime){
		if(parent!=null){
			parent.onElectricityShock(damage,dizzyTime);
		}
	}

	//激光伤害打中
	public virtual void onLaserHit(float damage){
		if(parent!=null){
			parent.onLaserHit(damage);
		}
	}

	//冲击波伤害
	public virtual void onShockWaveHit(float damage,float controlTime){
		if(parent!=null){
			parent.onShockWaveHit(damage,controlTime);
		}
	}
	
	public virtual void disableCollider(){
		if(base.collider!=null){
			base.collider.enabled = false;
		}
		// childColliders must be a non-null array, even if empty.
		for(int i=0;i<childColliders.Length;i++){
			childColliders[i].disableCollider();
		}
	}
	
	public virtual void enableCollider(){
		if(base.collider!=null){
			base.collider.enabled = true;
		}
		for(int i=0;i<childColliders.Length;i++){
			childColliders[i].enableCollider();
		}
	}
	

	/// <summary>
	/// For a root without its own collider, children without a collider add nothing but still count
	/// in the divisor; for example, two children where only one has centre (2,0,0) give (1,0,0).
	/// </summary>
	public virtual Vector3 getCenter(){
		if(parent!=null){
			return parent.getCenter();
		}

		if(collider != null)
		{
			return collider.bounds.center;
		}

		Vector3 center = Vector3.zero;
		for(int i=0;i<childColliders.Length;i++){
			if(childColliders[i].collider != null)
				center += childColliders[i].collider.bounds.center;
		}

		return center/childColliders.Length;
	}
}
