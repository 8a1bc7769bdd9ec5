/*
 * Gives a moving rigidbody continuous hit detection. Each FixedUpdate casts a ray, or a sphere of
 * sphereRadius, from the previous position to the current one and passes any hit to
 * bulletOwner.onCollision.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {
	
	public LayerMask layerMask;
	
	private Rigidbody myRigidbody;
	private Vector3 previousPosition;
	
	public Bullet bulletOwner;	//若是用子弹来自动查找
	
	
	public bool isSphereCast = false;
	public float sphereRadius = 1;
	
	void Awake(){
		myRigidbody = rigidbody;
		previousPosition = myRigidbody.position;
		
		if(bulletOwner == null){
			bulletOwner = GetComponent<Bullet>();
		}
	}
	
	void FixedUpdate(){
		Vector3 deltaPos = myRigidbody.position - previousPosition;
		RaycastHit hitInfo ;
		
		bool isHit = false;
		if(!isSphereCast){
			// The cast length equals the distance travelled since the last step, so only the swept
			// segment is tested.
			if(Physics.Raycast(previousPosition,deltaPos,out hitInfo,deltaPos.magnitude,layerMask.value)){
				isHit = true;
			}
		}
		else{
			if(Physics.SphereCast(previousPosition,sphereRadius,deltaPos,out hitInfo,deltaPos.magnitude,layerMask.value)){
				isHit = true;
			}
		}
		
		if(isHit){
			// Needs bulletOwner, either set in the inspector or found on this object in Awake.
			bulletOwner.onCollision(hitInfo);
		}
		
		previousPosition = myRigidbody.position;
	}
	
	/// <summary>
	/// Call after teleporting the body, so the next step does not cast along the jump.
	/// </summary>
	public void reset(){
		previousPosition = myRigidbody.position;
	}
	
	
}
