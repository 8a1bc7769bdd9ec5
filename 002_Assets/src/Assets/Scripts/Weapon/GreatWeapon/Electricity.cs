/*
 * Lightning bolt drawn from the object toward a point 1.2 above its target. It cycles through
 * random meshes every 0.04 s and blinks every 0.1 s. Its length stretches toward the target
 * distance, and it deactivates itself after its lifetime.
 */
using UnityEngine;

/// <summary>
/// 电表点暴击
/// </summary>
public class Electricity : MonoBehaviour
{
	public Mesh[] meshes;
	public int index;
	private MeshFilter meshFilter;
	public float timeFlag;
	public float lifeTime=0.5f;
	
	public Regulator timeRegulator=new Regulator(0.04f);
	public Transform target;
	
	public float timeHideShowFlag;
	
	private void Awake()
	{
		meshFilter=GetComponent<MeshFilter>();
	}

	private void OnEnable()
	{
		timeFlag=0;
		// Starts with zero length; updateDirection stretches z toward the target distance.
		transform.localScale=new Vector3(1,1,0);
		index=Random.Range(0,meshes.Length);
		meshFilter.sharedMesh=meshes[index];
		// Random starting phase so several bolts do not blink in sync.
		timeHideShowFlag=Random.Range(0,0.1f);
		fixedDirection();
	}
	
	private void fixedDirection()
	{
		Vector3 dirOrientation=(target.position+1.2f*Vector3.up-transform.position).normalized;
		Vector3 dirUp=(Camera.main.transform.position-transform.position).normalized;
		Vector3 dirRight=Vector3.Cross(dirOrientation,dirUp);
		// Crossing twice gives an up vector at right angles to the bolt, in the plane of the bolt
		// and the camera.
		dirRight=Vector3.Cross(dirOrientation,-dirRight);
		transform.rotation=Quaternion.LookRotation(dirOrientation,dirRight);
	}

	private void Update()
	{
		// Checked before advancing time, so the bolt lasts one frame past lifeTime before
		// deactivating.
		if(timeFlag>lifeTime)
		{
			gameObject.active=false;
			return;
		}
		
		timeFlag+=Time.deltaTime;
		
		if(timeRegulator.isReady(Time.deltaTime))
		{
			index=(index+1)%meshes.Length;
			meshFilter.sharedMesh=meshes[index];
		}

		updateDirection();
		
		timeHideShowFlag+=Time.deltaTime;
		// Toggles visibility every 0.1 s, making the bolt flicker.
		if(timeHideShowFlag>0.1f)
		{
			timeHideShowFlag=0;
			renderer.enabled=!renderer.enabled;
		}
	}
	
	public void updateDirection()
	{
		Vector3 tgPos=target.position+(1.2f)*Vector3.up;
		Vector3 dirTG=tgPos-transform.position;
		
		float zScale=transform.localScale.z;
		// Eases length toward the distance at 5 times deltaTime per frame, so the bolt grows over
		// a few frames instead of appearing at full length.
		zScale=Mathf.Lerp(zScale,dirTG.magnitude,Time.deltaTime*5);
		transform.localScale=new Vector3(1,1,zScale);
		
		fixedDirection();
	}
}
