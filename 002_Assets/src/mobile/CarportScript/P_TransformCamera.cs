/*
 * Orbits and zooms the carport camera around the car from mouse or touch input, and flies it to
 * and from "feature" close-up poses while fading a blur mask in and out. cameraHolder carries the
 * orbit angles, while this object's local z holds the zoom distance. The state field selects free
 * orbit, a held feature pose, or a curve-driven transition between them; toNextFeature glides
 * separately from one feature pose to another.
 */
using UnityEngine;

public class P_TransformCamera : MonoInstance<P_TransformCamera>
{
	/// <summary>
	/// Any state value that is not listed below falls to the free orbit branch in Update.
	/// </summary>
	public const int STATE_NORMAL = 0;
	public const int STATE_FEATURE = 1;
	public const int STATE_TO_FEATURE = 2;
	public const int STATE_TO_NORMAL = 3;
	
	/// <summary>
	/// Caps a frame step at about one thirtieth of a second so that a slow frame does not cause a
	/// jump.
	/// </summary>
	public const float MAX_DELTA_TIME = 0.033333335f;
	
	public float maxUpDownAngle = 45f;
	public Transform cameraHolder;
	public Vector2 rotateSensitivity = new Vector2(500, 1000);

	public float minDistanceToTarget = 5f;
	public float maxDistanceToTarget = 8f;

	public float minUpDownAngle;

	public int state;

	/// <summary>
	/// Target orbit angles set by input; the cur values ease toward them.
	/// </summary>
	float wantedEulerX;
	float wantedEulerY;

	float curEulerX;
	float curEulerY;

	float targetDistance;

	float preZoomDistance;
	
	/// <summary>
	/// Starting camera distance per car type; types past the end use the last value.
	/// </summary>
	private float[] startTargetDistanceList = {5.5f,6.5f,6.7f, 7.0f, 7.5f};


	public AnimationCurve curve;
	public MyCurve curveHelper;
	
	public Renderer blurMask;
	
	public Material blurMat;
	public void updateZoom2Origin(int carType)
	{
		// For example, car type 7 is clamped to index 4, which gives a distance of 7.5.
		targetDistance = startTargetDistanceList[Mathf.Clamp(carType,0,startTargetDistanceList.Length - 1)];
	}
	
	void Start ()
	{
		transform.localPosition = new Vector3(0, 0, -maxDistanceToTarget);
		targetDistance = startTargetDistanceList[Mathf.Clamp(GameController.carType,0,startTargetDistanceList.Length - 1)];
		wantedEulerX = MathHelper.getFixedAngle(minUpDownAngle);
		wantedEulerY = 0;
		
		// The starting orbit comes from cameraHolder's current angles.
		wantedEulerX = cameraHolder.eulerAngles.x;
		wantedEulerY = cameraHolder.eulerAngles.y;
		
		curEulerX = wantedEulerX;
		curEulerY = wantedEulerY;
		
		curveHelper = new MyCurve(curve);
		
		blurMat = blurMask.material;
		
		float height, width;
		
		MathHelper.calculateClipPlaneSize(Camera.main, blurMask.transform.localPosition.z, out height, out width);
		
		// The blur mask is scaled to fill the camera's view at its own depth.
		blurMask.transform.localScale = new Vector3(width, 0, height);
	}
	
	public bool isSmoothToNextFeature;
	public float smoothToNextFeatureTimeFlag;
	void Update ()
	{
		float deltaTime = Time.deltaTime;
		
		if (deltaTime > MAX_DELTA_TIME)
		{
			deltaTime = MAX_DELTA_TIME;
		}
		
		if (isSmoothToNextFeature)
		{
			smoothToNextFeatureTimeFlag += deltaTime;
			// With deltaTime as the blend factor, each frame moves only a small fraction of the
			// way; the glide stops after 3 seconds, even if it has not arrived.
			transform.position = Vector3.Lerp(transform.position, featurePos, deltaTime);
			transform.rotation = Quaternion.Slerp(transform.rotation, featureRotation, deltaTime);
			if (smoothToNextFeatureTimeFlag > 3)
			{
				isSmoothToNextFeature = false;
			}
		}
		switch(state)
		{
		default:
			
			// Desktop uses a mouse drag to orbit and the scroll wheel to zoom; iPhone and Android
			// use touch.
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			{
				if (Input.GetMouseButton(0))
				{

					updateRotateInput(new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")), deltaTime);
				}

				updateZoomInput(Input.GetAxis("Mouse ScrollWheel") * 10);
			}
			else
			{
				if (Input.touchCount > 0)
				{
					if (Input.touchCount == 1)
					{
						// One finger orbits; its movement is divided by screen width so that speed
						// does not depend on resolution.
						updateRotateInput(Input.GetTouch(0).deltaPosition * 40 / Screen.width, deltaTime);
					}
					else 
					{
						Touch touch1 = Input.GetTouch(0);
						Touch touch2 = Input.GetTouch(1);
						if (touch1.phase == TouchPhase.Began || touch2.phase ==  TouchPhase.Began)
						{
							// When a second finger lands, the baseline is reset so that the first
							// pinch frame does not zoom by the full finger spread.
							preZoomDistance = Vector2.Distance(touch1.position, touch2.position);
						}
						else
						{
							
							float distance = Vector2.Distance(touch1.position, touch2.position);
							float deltaZoomDistance = distance - preZoomDistance;
							preZoomDistance = distance;
							// Converts the change in pinch spread into distance: on a
							// 600-pixel-tall screen, spreading 100 pixels gives 100 × (8 − 5) × 2
							// / 600 = 1 unit closer.
							updateZoomInput( deltaZoomDistance * (maxDistanceToTarget - minDistanceToTarget) * 2 / Screen.height );
						}
					}
					
				}
			}
			updateRotate(deltaTime);
			updateZoom(deltaTime);
			break;
		case STATE_FEATURE:
			break;
		case STATE_TO_FEATURE:
			timeFlag += deltaTime;
			// timeFlag runs from 0 past 1 and is shaped by the curve; the blur fades in along with
			// the move.
			float val = curveHelper.evaluate(timeFlag);
			transform.position = Vector3.Slerp(normalPos, featurePos, val);
			transform.rotation = Quaternion.Slerp(normalRotation, featureRotation, val);
			blurMat.color = MathHelper.setAlpha(blurMat.color, Mathf.Lerp(0, 1, val)); 
			if (timeFlag > 1)
			{
				state = STATE_FEATURE;
			}
			break;
		case STATE_TO_NORMAL:
			timeFlag += deltaTime;
			float val1 = curveHelper.evaluate(timeFlag);
			transform.position = Vector3.Slerp(featurePos, normalPos, val1);
			transform.rotation = Quaternion.Slerp(featureRotation, normalRotation, val1);
			blurMat.color = MathHelper.setAlpha(blurMat.color, Mathf.Lerp(1, 0, val1)); 
			if (timeFlag > 1)
			{
				state = STATE_NORMAL;
				blurMask.gameObject.active = false;
				
				// Resetting the targets to the current angles stops the orbit from snapping to
				// stale input after returning.
				wantedEulerX = curEulerX;
				wantedEulerY = curEulerY;
			}
			break;
		}
	}

	
	public void updateRotateInput(Vector2 deltaPos, float deltaTime)
	{
		wantedEulerX += - deltaPos.y * deltaTime * rotateSensitivity.x;
		wantedEulerY += deltaPos.x * deltaTime * rotateSensitivity.y;
		
		// Only pitch is clamped; yaw turns freely.
		wantedEulerX = Mathf.Clamp(MathHelper.getFixedAngle(wantedEulerX), minUpDownAngle, maxUpDownAngle);
	}

	public void updateRotate(float deltaTime)
	{
		curEulerX = Mathf.Lerp(curEulerX, wantedEulerX, deltaTime * 3);
		curEulerY = Mathf.Lerp(curEulerY, wantedEulerY, deltaTime * 3);
		cameraHolder.eulerAngles = 
			new Vector3(curEulerX, 
			            curEulerY, 
			            0);
	}

	public void updateZoomInput(float deltaZoomDistance)
	{
		// Positive input (a scroll up or a wider pinch) moves the camera closer, within the min
		// and max distance.
		targetDistance -= deltaZoomDistance;
		targetDistance = Mathf.Clamp(targetDistance, minDistanceToTarget, maxDistanceToTarget);
	}

	public void updateZoom(float deltaTime)
	{
		float curZoom = - transform.localPosition.z;
		curZoom = Mathf.Lerp(curZoom, targetDistance, deltaTime * 3);
		// The camera sits on the local negative z axis of its parent at the current distance.
		transform.localPosition = Vector3.forward * (-curZoom);
	}
	
	//feature
	
	public Vector3 normalPos;
	public Quaternion normalRotation;
	
	public Vector3 featurePos;
	public Quaternion featureRotation;
	
	public float timeFlag;
	
	public void toFeature(Vector3 _featurePos, Quaternion _featureRotation)
	{
		if (state == STATE_NORMAL)
		{
			// The normal pose is recorded only when leaving free orbit, so that calls during a
			// transition keep the original return point.
			normalPos = transform.position;
			normalRotation = transform.rotation;
			
			featurePos = _featurePos;
			featureRotation =  _featureRotation;
			
			timeFlag = 0;
			state = STATE_TO_FEATURE;
		}
		blurMask.gameObject.active = true;

		isSmoothToNextFeature = false;
	}
	
	public void backToNormal()
	{
		state = STATE_TO_NORMAL;
		// The return flight starts from wherever the camera is now, so it can leave mid-glide.
		featurePos = transform.position;
		featureRotation = transform.rotation;
		
		timeFlag = 0;

		isSmoothToNextFeature = false;
	}

	public bool canSwitchView()
	{
		// False while a transition is in progress.
		return state == STATE_NORMAL || state == STATE_FEATURE;
	}
	public void toNextFeature(Vector3 pos, Quaternion q)
	{
		featurePos = pos;
		featureRotation =  q;
		
		isSmoothToNextFeature = true;
		smoothToNextFeatureTimeFlag = 0;
	}
}
