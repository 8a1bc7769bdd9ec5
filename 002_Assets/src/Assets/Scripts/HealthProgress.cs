/*
 * Keeps a health bar over a target: each LateUpdate projects the point upOffset above the target
 * through the main camera and places this object there in viewport fractions. Both textures show
 * only while that point is in front of the camera and a target is set. updateProgress sizes the
 * fill against the width that init records once.
 */
using UnityEngine;

public class HealthProgress : ObjectBase {
	public GUITexture imgProgress;
	public GUITexture imgBack;
	private float imgProgressMaxWidth;

	public Transform target;
	public float upOffset = 1;
	public Vector3 sceenTargetPos;
	private Camera currentCamera;
	#region Lifecycle
	void Start(){
		currentCamera = Camera.main;
	}

	void LateUpdate () {
		if( target  != null){
			sceenTargetPos = currentCamera.WorldToScreenPoint( target.position + upOffset * Vector3.up);
			// A non-positive z means the point is behind the camera, so the bar is hidden instead
			// of mirrored.
			if( sceenTargetPos.z > 0 ){
				// Pixel coordinates are divided by screen size because this object is placed in
				// 0–1 viewport units.
				transform.position = new Vector3( sceenTargetPos.x/Screen.width , sceenTargetPos.y/Screen.height,0);
				if( !imgProgress.enabled ){
					imgProgress.enabled = true;
					imgBack.enabled = true;
				}
			}else{
				if( imgProgress.enabled ){
					imgProgress.enabled = false;
					imgBack.enabled = false;
				}
			}
		}else{
			if( imgProgress.enabled ){
				imgProgress.enabled = false;
				imgBack.enabled = false;
			}
		}
	}
	#endregion

	#region implemented abstract members of ObjectBase
	public override void init (){
		if( isInit ){
			return;
		}
		isInit = true;
		// The full fill width is read from the inset only on the first init, so later width
		// changes never alter the maximum.
		imgProgressMaxWidth = imgProgress.pixelInset.width;
	}

	public override void reset ()
	{
		imgProgress.enabled = false;
		imgBack.enabled = false;
	}
	#endregion

	public void updateProgress( float current , float total ){
		init();
		// The fill is clamped to the full bar; for example, max width 100, current 30 and total 60
		// give rate 0.5 and width 50, and overheal stays at 100.
		float rate = Mathf.Clamp01( current / total);
		imgProgress.pixelInset = new Rect( imgProgress.pixelInset.x ,imgProgress.pixelInset.y ,
		                                  imgProgressMaxWidth * rate,imgProgress.pixelInset.height);
	}
}
