/*
 * Road obstacle that blocks statically, then becomes a physics body and fades out after being hit.
 * Awake measures the renderers' combined footprint relative to the transform and works out the
 * free lane strips beside it. reset restores the blocker for reuse, and setToRigidbody starts the
 * knock-away. Update then fades cloned materials and hides the block once it has slowed. A block
 * with no group goes back to the creator's pool; a grouped child deactivates itself and lets its
 * group decide.
 */
using UnityEngine;

public class H_RoadBlock : H_MovableObject
{
	/// <summary>
	/// Speed squared below which a hit block counts as settled, which is a speed under 4.
	/// </summary>
	private const float MIN_SQR_SPEED = 16f;
	private const float MIN_COLLISION_TIME = 1f;

	public int type;
	public bool hasHide = false;
	bool hasCollided = false;	
	public float timeFlag = 0;
	/// <summary>
	/// Once z drops below this, the tutorial is told about the block, once per reuse.
	/// </summary>
	float distanceToEvent = 60f;
	Quaternion originRoataion;
	H_RoadBlockGroup groupOwner;
	bool hasGetStartCollisionSpeed = false;
	float startCollsionSpeedSqr = 0;
	
	/// <summary>
	/// Free x strips beside the block within -8..8, each stored as (from, to); reset picks one at
	/// random into randomXRectIndex.
	/// </summary>
	public Vector2[] xRectSpareGroundList;
	public int randomXRectIndex;
	bool hasEnterDistance = false;
	
	public Renderer[] blockRenders;
	public Renderer[] shadowRenders;
	
	Material blockSharedMat;
	Material blockClonedMat;
	Material shadowSharedMat;
	Material shadowClonedMat;
	
	Rect localBlockRect;	
	
	public Collider[] colliders;	
	
	public void Awake()
	{
		originRoataion = transform.rotation;
		
		// Needs at least one block and one shadow renderer; these originals are put back on every
		// reset.
		blockSharedMat = blockRenders[0].sharedMaterial;
		shadowSharedMat = shadowRenders[0].sharedMaterial;
		
		
		float minX = 1000, minZ = 1000;
		float maxX = -1000, maxZ = -1000;
		for(int i = 0 ; i < blockRenders.Length; i++)
		{
			Bounds bounds = blockRenders[i].bounds;
			if(bounds.min.x < minX)
			{
				minX = bounds.min.x;
			}
			if(bounds.min.z < minZ)
			{
				minZ = bounds.min.z;
			}
			if(bounds.max.x > maxX)
			{
				maxX = bounds.max.x;
			}
			if(bounds.max.z > maxZ)
			{
				maxZ = bounds.max.z;
			}
		}
		
		Vector3 pos = transform.position;
		// The world min/max over all renderers, made relative to the transform, so the rect's x
		// and y hold the block's x and z offsets.
		localBlockRect = new Rect(minX - pos.x, minZ - pos.z, maxX - minX, maxZ - minZ);
		genXRectSpare();

	}
	
	public void genXRectSpare()
	{
		Vector2 xMinMax = getXminMax();
         
		// A footprint reaching past -5 leaves only the right strip, and one past 5 only the left.
		// For example, -2 to 3 gives (-8,-2) and (3,8).
		if(xMinMax.x < -5)
		{
			xRectSpareGroundList = new Vector2[1];
			xRectSpareGroundList[0] = new Vector2(xMinMax.y, 8);
		}else if(xMinMax.y > 5){
			xRectSpareGroundList = new Vector2[1];
			xRectSpareGroundList[0] = new Vector2(-8, xMinMax.x);
		}else{
			xRectSpareGroundList = new Vector2[2];
			xRectSpareGroundList[0] = new Vector2(-8, xMinMax.x);
			xRectSpareGroundList[1] = new Vector2(xMinMax.y, 8);
		}	
	}
	
	public void Update () 
	{
		base.Update();
		
		
		
		if(!hasEnterDistance && transform.position.z < distanceToEvent)
		{
			hasEnterDistance = true;

			MonoInstance<TutorialController>.instance.onHighwayAppearBlock(this);
		}
				
		if(hasCollided)
		{			
			float sqrMagnitude = rigidbody.velocity.sqrMagnitude;
			
			// The first frame with real motion after the hit fixes the reference speed for the
			// fade.
			if(!hasGetStartCollisionSpeed && sqrMagnitude > 0.01f){
				hasGetStartCollisionSpeed = true;
				startCollsionSpeedSqr = sqrMagnitude;
			}
			
			
			// Fast bodies fade with speed: a start of 100 and a current 58 give
			// (58-16)/(100-16)=0.5. Slow bodies fade over the first second after the hit.
			float powLess = 1;
			if(hasGetStartCollisionSpeed)
			{
				if(sqrMagnitude < MIN_SQR_SPEED)
				{
					powLess = Mathf.Clamp01(1 - timeFlag);
				}else{
					powLess = Mathf.Clamp01((sqrMagnitude - MIN_SQR_SPEED) / (startCollsionSpeedSqr - MIN_SQR_SPEED));
				}
				
			}
			
			timeFlag += Time.deltaTime;
			
			
			if(blockClonedMat != null)
			{

				// Alpha only ever goes down, so a rise in speed does not make the block reappear.
				if(powLess < blockClonedMat.color.a)
				{
					blockClonedMat.color = new Color(1, 1, 1, powLess);
					if(shadowClonedMat != null)
					{
						shadowClonedMat.color = new Color(1, 1, 1, powLess);
					}
				}
			}
			
			// Hides once more than a second has passed since the hit and the body is slow.
			if(timeFlag > MIN_COLLISION_TIME && sqrMagnitude < MIN_SQR_SPEED)
			{
				hide();
			}
		}
		
	}
	
	public void setOwner(H_RoadBlockGroup owner)
	{
		this.groupOwner = owner;
	}
	
	public virtual void reset()
	{
		rigidbody.isKinematic = true;
		if(collider != null){
			collider.enabled = true;
		}
		for(int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = true;
		}
		
		hasHide = false;
		hasCollided = false;
		transform.rotation = originRoataion;
		
		
		// Relies on xRectSpareGroundList having been built in Awake.
		randomXRectIndex = Random.Range(0, xRectSpareGroundList.Length);
		
		hasEnterDistance = false;
		
		for(int i = 0 ; i < blockRenders.Length; i++)
		{
			blockRenders[i].sharedMaterial = blockSharedMat;
		}
		
		for(int i = 0 ; i < shadowRenders.Length; i++)
		{
			shadowRenders[i].sharedMaterial = shadowSharedMat;
		}
	}
	
	public virtual void setToRigidbody()
	{			
		rigidbody.isKinematic = false;
		if(collider != null){
			collider.enabled = false;
		}
		for(int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = false;
		}
		
		
		hasCollided = true;
		timeFlag = 0;
		
		hasGetStartCollisionSpeed = false;
		
		// Clones are made on the first hit and kept for later ones. Their color is set back to
		// opaque white each time, so every fade starts from full alpha.
		if(blockClonedMat == null)
		{
			blockClonedMat = new Material(blockSharedMat);
			blockClonedMat.name += "_m_clone";
			blockClonedMat.shader = MonoInstance<H_RoadBlockCreator>.instance.transparentShader;
		}
		if(blockClonedMat != null)
		{
			blockClonedMat.color = Color.white;
		}
		
		if(shadowClonedMat == null)
		{
			shadowClonedMat = new Material(shadowSharedMat);
			shadowClonedMat.name += "_m_clone";
			shadowClonedMat.shader = MonoInstance<H_RoadBlockCreator>.instance.transparentShader;
		}
		if(shadowClonedMat != null)
		{
			shadowClonedMat.color = Color.white;
		}
		
		if(blockClonedMat != null)
		{
			for(int i = 0 ; i < blockRenders.Length; i++)
			{
				blockRenders[i].sharedMaterial = blockClonedMat;
			}
		}
		if(shadowClonedMat != null)
		{
			for(int i = 0 ; i < shadowRenders.Length; i++)
			{
				shadowRenders[i].sharedMaterial = shadowClonedMat;
			}
		}
	}
	
	public override void onMoveOver()
	{
		hide();
	}
	
	public void hide()
	{
		hasHide = true;
		
		// A standalone block returns straight to the pool. A child stays with its group, which is
		// recycled only when all its children are hidden.
		if(groupOwner == null){
			MonoInstance<H_RoadBlockCreator>.instance.recycle(this);
		}else{
			gameObject.SetActiveRecursively(false);
			groupOwner.onChildBlockHide();
		}
	} 
	
	/// <summary>
	/// Open interval, so a position exactly on an edge is outside.
	/// </summary>
	public virtual bool isZposIn(float zPos)
	{
		Vector2 zMinMax = getZmimMaxPos();
		if(zPos > zMinMax.x && zPos < zMinMax.y)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The rect's y and yMax hold z offsets, so this gives the world z span.
	/// </summary>
	public virtual Vector2 getZmimMaxPos()
	{
		return new Vector2(transform.position.z + localBlockRect.y, transform.position.z + localBlockRect.yMax);
	}
	
	public virtual float getZpos()
	{
		return transform.position.z;
	}
	
	Vector2 getXminMax()
	{
		return new Vector2(transform.position.x + localBlockRect.x, transform.position.x + localBlockRect.xMax);
	}
	
	public virtual void setPos(float z){
	
		transform.position = new Vector3(transform.position.x, transform.position.y, z);
	
	}
	
}
