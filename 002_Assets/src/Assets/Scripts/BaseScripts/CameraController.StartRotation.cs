/*
 * Sets the camera's starting yaw and its horizontal clamp window from lookup tables indexed by the
 * start direction, and can start a timed turn back to that yaw. The chosen yaw is stored in
 * starEulerY. updateRotate and isPosCanHitWhenClampAngle later use it as the centre of the
 * angleLeftClamp/angleRightClamp window. startLerpRotate only records the start and target
 * rotations and resets the timer; LateUpdate then runs the slerp frame by frame.
 */
using UnityEngine;

public partial class CameraController : MonoInstance<CameraController>
{
	public float angleLeftClamp = -90;
	public float angleRightClamp = 90;

	/// <summary>
	/// Each entry packs the start yaw in x, the left clamp offset in y and the right clamp offset
	/// in z, one entry per start direction, so the cast direction must be 0 to 3.
	/// </summary>
	public Vector3[] angleHorizontalClampList_1 = new Vector3[] {
		new Vector3(0,-45,45),
		new Vector3(90,-45,45),
		new Vector3(180,-45,45),
		new Vector3(270,-45,45)
	};

	/// <summary>
	/// Holds two entries per direction, so it is indexed by direction*2 plus a left/right choice
	/// rather than by direction alone.
	/// </summary>
	private Vector3[] angleHorizontalClampList_2 = new Vector3[] {
		new Vector3(0,-45,135),
		new Vector3(0,-135,45),
		new Vector3(90,-45,135),
		new Vector3(90,-135,45),
		new Vector3(180,-45,135),
		new Vector3(180,-135,45),
		new Vector3(270,-45,135),
		new Vector3(270,-135,45),
	};

	public Vector3[] angleHorizontalClampList_3 = new Vector3[] {
		new Vector3(0,-135,135),
		new Vector3(90,-135,135),
		new Vector3(180,-135,135),
		new Vector3(270,-135,135)
	};

	private Vector3 targetPos = new Vector3(0,2.5f,0);
	public Regulator timeRegulator = new Regulator(1);

	public void setStartRotation(CarDirection startLookDirection,int canLookDirectionCount)
	{
		int lookDirectionInt = (int)startLookDirection;

		//不限制视角方向
		if(!GameStateController.instance.isClampCameraAngle)
		{
			// With clamping off, only the yaw is set and the clamp fields keep whatever values
			// they had.
			starEulerY = angleHorizontalClampList_3[lookDirectionInt].x;
		}
		else
		{
			if(canLookDirectionCount == 1)
			{
				starEulerY = angleHorizontalClampList_1[lookDirectionInt].x;
				angleLeftClamp = angleHorizontalClampList_1[lookDirectionInt].y;
				angleRightClamp = angleHorizontalClampList_1[lookDirectionInt].z;
			}
			else if(canLookDirectionCount == 2)
			{
				int chooseInt = GameStateController.instance.isTwoDirecontStartLookLeft ? 0 : 1;

				// For example, direction 2 with isTwoDirecontStartLookLeft false gives 2*2+1 = 5,
				// the entry (180,-135,45).
				lookDirectionInt = lookDirectionInt*2 + chooseInt;
				starEulerY = angleHorizontalClampList_2[lookDirectionInt].x;
				angleLeftClamp = angleHorizontalClampList_2[lookDirectionInt].y;
				angleRightClamp = angleHorizontalClampList_2[lookDirectionInt].z;
			}
			else
			{
				starEulerY = angleHorizontalClampList_3[lookDirectionInt].x;
				angleLeftClamp = angleHorizontalClampList_3[lookDirectionInt].y;
				angleRightClamp = angleHorizontalClampList_3[lookDirectionInt].z;
			}
		}

		// Pitch is zeroed and the current roll is kept, so the camera starts level at the chosen
		// yaw.
		transform.eulerAngles = new Vector3(0,starEulerY,transform.eulerAngles.z);
		radar.init(starEulerY);
	}
	
	public float lerpRotateTime = 1.0f;
	
	public void startLerpRotate(float lerpTime)
	{
		lerpRotateTime = lerpTime;
		isLerpRotate = true;
		startLerpRotation = transform.rotation;
		// The target uses zero pitch and zero roll, and the yaw is read now, so setStartRotation
		// must have run first.
		targetLerpRotation = Quaternion.Euler(new Vector3(0,starEulerY,0));
		// Resetting the timer makes LateUpdate's slerp start at t = 0 and end after lerpTime
		// seconds.
		lerpTimeFlag = 0;
	}

}
