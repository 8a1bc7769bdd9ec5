/*
 * Projectile that ages by elapsed time and recycles itself when its travelled distance or lifetime
 * runs out, reporting a miss. It optionally grows with distance. On a hit it damages the collided
 * object with its emitter's damage and reports whether the hit target was non-static.
 */
using UnityEngine;

public class Bullet : ObjectBase
{
	public GunEmitter eimitter;
	
	public CollisionDetection collisionDetection;
	public float distanceToAlive;
	public float timeToAlive;
	public float distanceFlag;
	public float timeFlag;
	public float speed=5f;
	public Vector3 originScale;
	
	private void Awake()
	{
		originScale=transform.localScale;
		
		float sx=originScale.x;
		// Widens or narrows x by screen aspect relative to 0.6. At 1920 wide and 1080 high,
		// 1080/1920 = 0.5625, and 0.5625/0.6 = 0.9375, so x becomes about 1.067 times its prefab
		// value.
		sx/=((float)Screen.height/(float)Screen.width/(0.6f));
		originScale=new Vector3(sx,originScale.y,originScale.z);
		transform.localScale=originScale;
	}
	
	private void Update()
	{
		timeFlag+=Time.deltaTime;
		// Distance comes from elapsed time times speed, not from the actual position, so it
		// matches the velocity set in shoot only while speed is unchanged.
		distanceFlag=timeFlag*speed;
		if(distanceFlag>distanceToAlive||timeFlag>timeToAlive)
		{
			MonoInstance<FactoryController>.instance.recycle(ObjectType.BULLET,gameObject);
			MonoInstance<GameStateController>.instance.onShoot(false);
		}
		
		if(GameQuality.qualityLevel>0)
		{
			// Scale grows from 1x to 2x over the first 40 units travelled and stays at 2x beyond
			// that, since Lerp clamps.
			transform.localScale=originScale*Mathf.Lerp(1,2,distanceFlag/40);
		}
	}
	
	public override void reset()
	{
		if(collisionDetection!=null)
		{
			collisionDetection.reset();
		}
		
		distanceFlag=0;
		timeFlag=0;
		
		// originScale already carries the aspect correction from Awake, so a reused bullet
		// restarts at its corrected size.
		transform.localScale=originScale;
	}
	
	public void shoot(Vector3 direction)
	{
		rigidbody.velocity=direction*speed;
	}
	
	public virtual void onCollision(RaycastHit hitInfo)
	{
		MonoInstance<FactoryController>.instance.recycle(ObjectType.BULLET,gameObject);
		
		CollideObject co=hitInfo.collider.GetComponent<CollideObject>();
		if(co!=null)
		{
			co.onShoot(hitInfo.point,eimitter.property_damage);
			MonoInstance<GameStateController>.instance.onShoot(!co.isStaticScene);
		}
		else
		{
			MonoInstance<GameStateController>.instance.onShoot(false);
		}
	}
}
