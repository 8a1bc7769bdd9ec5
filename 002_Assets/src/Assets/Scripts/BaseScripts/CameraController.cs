/*
 * Drives a first-person gunner camera. Each LateUpdate turns input into pitch and yaw: right-mouse
 * drag off Android, or up to two tracked touches on Android. Keys or a joystick move the camera in
 * its own facing frame. Drag distance becomes an angle through a sensitivity in degrees per inch
 * (using dpi) or per screen fraction; each call is capped at maxDeltaAngle, pitch is clamped, and
 * yaw is optionally clamped around starEulerY. While a lerp rotation is active, LateUpdate only
 * slerps. Start prepares the backlash simulator, the dpi and the animation layers that the shake
 * methods rely on.
 */
using UnityEngine;

public partial class CameraController : MonoInstance<CameraController> {

	#region data

	public float walkSpeed = 0;
	public float rotateSensitivity_X = 0;
	public float rotateSensitivity_Y = 0;

	/// <summary>
	/// Caps the per-call change in the drag version of updateRotate only; the joystick overload is
	/// not capped.
	/// </summary>
	private const float maxDeltaAngle = 10.0f;
	public float angleUpClamp  = 60.0f;
	public float angleDownClamp = 60.0f;

	public Transform cameraHolder;
	public MyJoyStick joyStick;
	public BacklashSimulator backlashSimulator;
	public AnimationCurve curve;

	/// <summary>
	/// Frame time is capped at about 1/15 s, so a long frame cannot produce a large jump in
	/// movement or backlash.
	/// </summary>
	public const float MAX_DELTA_TIME = 0.06666667f;
	public bool isLerpRotate = false;
	private Quaternion startLerpRotation;
	private Quaternion targetLerpRotation;
	private float lerpTimeFlag = 0;
	public AnimationCurve curveLerpRotate;


	private AnimationState animGunShake;

	#endregion

	#region public method

	/// <summary>
	/// Range of X/Y sensitivities that setSensitivity interpolates between when screen-fraction
	/// scaling is used.
	/// </summary>
	static Vector2 minSensitivity = new Vector2(180.0f,90.0f);
	static Vector2 maxSensitivity = new Vector2(360.0f,180.0f);
	
	private static bool useInchSensitivity  = true;
	/// <summary>
	/// Range of sensitivities in degrees per inch of drag, used when useInchSensitivity is true.
	/// </summary>
	private static Vector2 minSensitivityInch = new Vector2(30,7.5f);
	private static Vector2 maxSensitivityInch = new Vector2(90,22.5f);

	#endregion
	
	
	
	/// <summary>
	/// Per-finger state indexed by fingerId, so only ids 0 to 9 fit. A set flag means the stored
	/// previous position is valid for computing a delta.
	/// </summary>
	private Vector2[] preTouchPosList = new Vector2[10];
	private bool[] isTouchUseFlags = new bool[10];
	private Vector2 preTouchPos;
	private float dpi ;
	private bool hasTouch;
	
	public float starEulerY = 0;
	public Radar radar;
	
	void Start(){
		backlashSimulator = new BacklashSimulator(transform,angleUpClamp,angleDownClamp);
		
		
		// Off Android, a fixed 200 is used in place of Screen.dpi, so inch-based scaling still
		// gives finite values.
		dpi = Screen.dpi;
		if(Application.platform != RuntimePlatform.Android)
			dpi = 200;

		// The gun shake is kept as an AnimationState because shake() restarts it by setting its
		// time and weight directly.
		animGunShake = cameraHolder.animation["camera_shake"];

		// Higher animation layers take blend priority, so the death and entry animations (layer 4)
		// override explosions (layers 2 and 3), which override the rocket and damage shakes (layer
		// 1).
		cameraHolder.animation["camera_shake_rocket_emit"].layer = 1;
		cameraHolder.animation["camera_shake_damaged"].layer = 1;
		cameraHolder.animation["camera_shake_explode"].layer = 3;
		cameraHolder.animation["camera_shake_explode_little"].layer = 2;
		cameraHolder.animation["camera_car_die"].layer = 4;
		cameraHolder.animation["camera_in"].layer = 4;
	}
	
	void LateUpdate(){
		// This early return also skips the backlash simulation and the tutorial report while
		// paused or dead.
		if(GameStateController.instance.isPauseGame || Car.instance.hasDie)
		{
			return;
		}
		
		float dltTime = Time.deltaTime;

		// Near-frozen time or a near-zero delta skips the frame entirely.
		if(Time.timeScale < 0.1f || dltTime < 0.0001f)
		{
			return;
		}

		if(isLerpRotate)
		{
			lerpTimeFlag += dltTime;

			// The frame that passes lerpRotateTime still applies its slerp and returns; normal
			// input resumes on the next frame.
			if(lerpTimeFlag > lerpRotateTime)
				isLerpRotate = false;

			transform.rotation = Quaternion.Slerp(startLerpRotation,targetLerpRotation,curveLerpRotate.Evaluate(lerpTimeFlag/lerpRotateTime));
			return;
		}
		// The cap is applied only after the lerp branch, so the lerp advances by real frame time.
		if(dltTime > MAX_DELTA_TIME)
		{
			dltTime = MAX_DELTA_TIME;
		}
		
		
		if(Application.platform != RuntimePlatform.Android)
		{
			//模拟器
			if (Input.GetMouseButtonDown(1))
			{
				preTouchPos = Input.mousePosition;
			}
			else if(Input.GetMouseButton(1))
			{
				Vector3 dltPos = Vector3.forward * Input.GetAxis("Vertical");
				dltPos +=  Vector3.right * Input.GetAxis("Horizontal");
				transform.position += transform.rotation*dltPos*walkSpeed*dltTime;
				
				Vector2 curTouchPos = Input.mousePosition;
				Vector2 dltPosTouch = curTouchPos - preTouchPos;
				preTouchPos = curTouchPos;
				
				updateRotate(dltPosTouch);
			}
		}
		else
		{
			// At most two touches are processed. Skipped, locked and newly adopted touches do not
			// count toward this limit.
			int useCount = 0;
			for(int i=0;i<Input.touchCount;i++)
			{
				Touch touch = Input.GetTouch(i);
				// Finger ids outside 0 to 9 would index past the per-finger arrays, so they are
				// ignored.
				if(touch.fingerId >= 10 || touch.fingerId <0)
					continue;
				
				if(TouchHelper.instance.isTouchLocked(touch.fingerId))
					continue;

				if (touch.phase == TouchPhase.Began) 
				{
					preTouchPosList[touch.fingerId] = touch.position;
					isTouchUseFlags[touch.fingerId] = true;
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) 
				{
					//finish
					if(isTouchUseFlags[touch.fingerId])
					{
						isTouchUseFlags[touch.fingerId] = false;
						Vector2 curTouchPos = touch.position;
						updateRotate(curTouchPos - preTouchPosList[touch.fingerId]);
						preTouchPosList[touch.fingerId] = curTouchPos;
					}
				}
				else
				{
					// A finger first seen while already moving (for example, one that began while
					// locked) only records its position this frame, so the camera does not jump.
					if(!isTouchUseFlags[touch.fingerId])
					{
						preTouchPosList[touch.fingerId] = touch.position;
						isTouchUseFlags[touch.fingerId] = true;
						continue;
					}
					
					Vector2 curTouchPos = touch.position;
					updateRotate(curTouchPos - preTouchPosList[touch.fingerId]);
					preTouchPosList[touch.fingerId] = curTouchPos;
				}
				
				useCount++;
				if(useCount >=2)
					break;
			}
		}
		
		
		// Joystick movement is rotated by the camera's orientation, so pushing up moves the camera
		// along its forward direction.
		if(joyStick != null && joyStick.isInActiveState)
		{
			Vector3 dltPos = Vector3.forward * joyStick.position.y;
			dltPos +=  Vector3.right * joyStick.position.x;
			transform.position += transform.rotation*dltPos*walkSpeed*dltTime;
		}
		
		
		
		
		backlashSimulator.simulate(dltTime);
		// The tutorial receives the look direction only when timeRegulator reports ready, not
		// every frame.
		if(timeRegulator.isReady(dltTime))
		{
			TutorialController.instance.onGunnerCameraLookDirection(transform);
		}	
	}
	
	/// <summary>
	/// Vector2.Lerp clamps factor to 0..1. For example, factor 0.5 with inch scaling gives X = 60
	/// and Y = 15.
	/// </summary>
	public void setSensitivity(float factor)
	{
		Vector2 sensitivity;
		if(useInchSensitivity)
		{
			sensitivity = Vector2.Lerp(minSensitivityInch,maxSensitivityInch,factor);
		}
		else
		{
			sensitivity = Vector2.Lerp(minSensitivity,maxSensitivity,factor);
		}
		
		rotateSensitivity_X = sensitivity.x;
		rotateSensitivity_Y = sensitivity.y;
	}
	
	
	private void updateRotate(Vector2 deltaPos)
	{
		Vector2 dltPos;
		if(useInchSensitivity)
		{
			// Example: a 100 px drag at dpi 200 is 0.5 inch; at X sensitivity 60 that is 30
			// degrees, which is then capped to 10.
			dltPos = new Vector2(deltaPos.x/dpi,deltaPos.y/dpi);
		}
		else
		{
			dltPos = new Vector2(deltaPos.x/Screen.width,deltaPos.y/Screen.height);
		}

		float eulerX = transform.eulerAngles.x;
		float eulerY = transform.eulerAngles.y;

		// Dragging up gives a positive y delta, which lowers X, and a lower X tilts the camera
		// upward.
		float deltaAngleX = -dltPos.y  * rotateSensitivity_Y;
		float deltaAngleY = dltPos.x   * rotateSensitivity_X;

		deltaAngleX = Mathf.Clamp(deltaAngleX,-maxDeltaAngle,maxDeltaAngle);
		deltaAngleY = Mathf.Clamp(deltaAngleY,-maxDeltaAngle,maxDeltaAngle);

		eulerX += deltaAngleX;
		eulerY += deltaAngleY;

		// eulerAngles.x is read as 0..360, so an upward pitch such as 350 becomes -10 before
		// clamping against -angleUpClamp.
		if(eulerX >= 270 )
			eulerX -= 360;
			
		eulerX = Mathf.Clamp(eulerX,-angleUpClamp,angleDownClamp);

		if(GameStateController.instance.isClampCameraAngle)
		{
			// Shifts the yaw into the range starEulerY-180 to starEulerY+180 so the clamp offsets
			// compare correctly. Example: start 270, yaw 10 becomes 370 (relative +100), and a
			// -45..45 window then clamps it to 315.
			if(starEulerY > 180)
			{
				eulerY += 360;
			}
			if(eulerY > 180 +starEulerY)
			{
				eulerY -= 360;
			}
			if(eulerY < angleLeftClamp + starEulerY)
			{
				eulerY = angleLeftClamp + starEulerY;
			}
			else if(eulerY > angleRightClamp + starEulerY)
			{
				eulerY = angleRightClamp + starEulerY;
			}
		}

		transform.eulerAngles = new Vector3(eulerX,eulerY,transform.eulerAngles.z);
	}
	
	/// <summary>
	/// The joystick variant treats the sensitivity as degrees per second, scaled by deltaTime. It
	/// has no per-call cap but uses the same pitch and yaw clamping.
	/// </summary>
	public void updateRotate(Vector2 joyPos,float deltaTime)
	{
		float eulerX = transform.eulerAngles.x;
		float eulerY = transform.eulerAngles.y;

		eulerX += (-joyPos.y  * rotateSensitivity_Y  )* deltaTime;
		eulerY += (joyPos.x * rotateSensitivity_X)*deltaTime;

		if(eulerX >= 270 )
			eulerX -= 360;

		eulerX = Mathf.Clamp(eulerX,-angleUpClamp,angleDownClamp);

		if(GameStateController.instance.isClampCameraAngle)
		{
			if(starEulerY > 180)
			{
				eulerY += 360;
			}
			if(eulerY > 180 +starEulerY)
			{
				eulerY -= 360;
			}
			if(eulerY < angleLeftClamp + starEulerY)
			{
				eulerY = angleLeftClamp + starEulerY;
			}
			else if(eulerY > angleRightClamp + starEulerY)
			{
				eulerY = angleRightClamp + starEulerY;
			}
		}
		transform.eulerAngles = new Vector3(eulerX,eulerY,transform.eulerAngles.z);
		
	}
	
	/// <summary>
	/// Reports whether the direction from the world origin to pos lies inside the yaw clamp window,
	/// shrunk by addY degrees on each side; with clamping off, every position passes.
	/// </summary>
	public bool isPosCanHitWhenClampAngle(Vector3 pos)
	{
		if(!GameStateController.instance.isClampCameraAngle)
		{
			return true;
		}

		// Vector3.Angle gives 0..180. When the MathHelper check is false, the angle is mirrored to
		// 360 minus the angle, giving a full 0..360 yaw.
		float calcuEulerY = Vector3.Angle(pos,Vector3.forward);
		if(!MathHelper.isDirectionAtDirecitonRight(Vector3.forward,pos))
		{
			calcuEulerY = 360 - calcuEulerY;
		}
		
		if(starEulerY > 180)
		{
			calcuEulerY += 360;
		}
		if(calcuEulerY > 180 +starEulerY)
		{
			calcuEulerY -= 360;
		}


		// Example: start 90 with a -45..45 window accepts yaw 50 to 130.
		float addY = 5;
		float leftBound = angleLeftClamp + addY;
		float rightBound = angleRightClamp - addY;

		if(calcuEulerY < leftBound + starEulerY )
		{
			return false;
		}

		if(calcuEulerY > rightBound + starEulerY)
		{
			return false;
		}
		return true;
	}
	
	public void simulateBacklash(){
		backlashSimulator.onShoot();
	}
	
	/// <summary>
	/// Rewinding time and forcing weight to 1 restarts the shake even if it is already running, so
	/// each shot restarts it.
	/// </summary>
	public void shake(){
		animGunShake.enabled = true;
		animGunShake.weight = 1;
		animGunShake.time = 0;
	}
	
	public void shakeDamaged(){
		// The damage shake and the blood flash are not retriggered while the shake is still
		// playing.
		if(!cameraHolder.animation.IsPlaying("camera_shake_damaged"))
		{
			cameraHolder.animation.Play("camera_shake_damaged");
			UIPlaying.instance.flashScreenBlood();
		}
	}
	
	public void shakeExplode(bool isLittle){
		if(isLittle)
		{
			cameraHolder.animation.Play("camera_shake_explode_little");
		}
		else
		{
			cameraHolder.animation.Play("camera_shake_explode");
		}
	}
	
	public void carDieShake(){
		cameraHolder.animation.Play("camera_car_die");
	}
	
	public void rocketEmitShake(){
		cameraHolder.animation.Play("camera_shake_rocket_emit");
	}
	
	public void onShoot(){
	}
	
}
