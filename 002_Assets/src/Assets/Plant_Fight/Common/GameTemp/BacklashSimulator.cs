/*
 * Kicks a camera's pitch upward on each shot, then eases it back down. onShoot starts the kick,
 * and simulate must run every frame. simulate applies only each frame's change in currentAngle to
 * the camera, and stops a phase instead of pushing pitch past the up or down clamp.
 */
using UnityEngine;

public class BacklashSimulator {

	private const int STATE_NORMAL = 0;				//普通状态
	private const int STATE_UP = 1;					//后坐力状态
	private const int STATE_BACK = 2;				//回归状态

	private Transform camera;
	private float targetAngle;					//目标后坐力角度
	private float currentAngle;					//当前后坐力角度
	private int state = STATE_NORMAL;				//模拟器当前状态
	private float angleUpClamp;					//摄像机视角上仰夹角
	private float angleDownClamp;					//摄像机视角俯视夹角

	public BacklashSimulator(Transform _camera, float _angleUpClamp, float _angleDownClamp)
	{
		camera = _camera;
		angleUpClamp = _angleUpClamp;
		angleDownClamp = _angleDownClamp;
	}


	/// <summary>
	/// 模拟后坐力
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	public void simulate(float deltaTime)
	{
		switch (state)
		{
		case STATE_NORMAL:
			break;
		case STATE_UP:
			float preAngle = currentAngle;
			currentAngle = Mathf.Lerp(currentAngle, targetAngle, deltaTime * 30f);
			
			
			//确保旋转能正确的限制角度
			float sub = currentAngle - preAngle;
			float newEulerX = getEulerX() + sub;
			
			// If this step would cross a clamp, it is not applied and the kick ends early.
			if (newEulerX > angleDownClamp || newEulerX < -angleUpClamp)
			{
				state = STATE_BACK;
				// Caps the accumulated kick at 8 degrees, so the return phase never undoes more
				// than that.
				if (currentAngle < -8)
					currentAngle = -8;
			}
			else
			{
				
				camera.eulerAngles = new Vector3(newEulerX, camera.eulerAngles.y, camera.eulerAngles.z);
				
				if (Mathf.Abs(currentAngle - targetAngle) < 0.01f)
				{
					state = STATE_BACK;
					if (currentAngle < -8)
						currentAngle = -8;
				}
			}
			break;
		case STATE_BACK:
			float preAngle2 = currentAngle;
			currentAngle =  Mathf.Lerp(currentAngle, 0, deltaTime);
			
			//确保旋转能正确的限制角度
			float sub2 = currentAngle - preAngle2;
			float newEulerX2 = getEulerX() + sub2;
			
			if (newEulerX2 > angleDownClamp || newEulerX2 < -angleUpClamp)
			{
				state = STATE_NORMAL;
				
			}
			else
			{				
				camera.eulerAngles = new Vector3(newEulerX2, camera.eulerAngles.y, camera.eulerAngles.z);
				
				if (Mathf.Abs(currentAngle) < 0.2f)
				{
					state = STATE_NORMAL;
				}				
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 开火时调用
	/// </summary>
	public void onShoot()
	{
		state = STATE_UP;
		// Negative pitch looks up, so each shot aims 0.3 degrees further up from wherever the kick
		// currently is; rapid shots stack.
		targetAngle = currentAngle - 0.3f;
	}

	//获取EulerAngleX
	float getEulerX ()
	{
		float angleX = camera.eulerAngles.x;
		// Maps 270..360 to -90..0, so upward pitch is negative and matches the signs of the clamp
		// tests.
		if (angleX >= 270)
			angleX -= 360;
		return angleX;
	}
}
