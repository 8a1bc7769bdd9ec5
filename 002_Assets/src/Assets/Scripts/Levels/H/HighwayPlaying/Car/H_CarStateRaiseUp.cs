/*
 * First half of a two-wheel raise. Phase one spins the car body at a fixed 250 deg/s² toward the
 * raised side until it passes maxMiddleRotateAngle, then lifts the opposite wheel spring and
 * resets the angular speed. Phase two accelerates shakeHelper until it passes accelebrationAngle
 * and hands over to H_CarStateRaiseDown with the speed reached. enter derives every threshold from
 * owner.shakePower.
 */
using UnityEngine;

public class H_CarStateRaiseUp : State<H_Car>
{
	private const float accelerationMiddleRotate = 250f;

	private float acceleration;

	private bool hasRotateMiddleOver;

	private static H_CarStateRaiseUp instance;

	private float wantedSpeed = 40f;

	private float accelebrationAngle = 5f;

	private H_CarStateRaiseUp()
	{
	}

	private static float maxMiddleRotateAngle = 5f;

	public static H_CarStateRaiseUp getInstance()
	{
		if (H_CarStateRaiseUp.instance == null)
		{
			H_CarStateRaiseUp.instance = new H_CarStateRaiseUp();
		}
		return H_CarStateRaiseUp.instance;
	}

	public override void enter(H_Car owner)
	{
		owner.isUpdateShakeTurn = false;
		owner.angleSpeed = 0f;
		this.hasRotateMiddleOver = false;
		this.wantedSpeed = MonoInstance<H_GameStateController>.instance.curveCarRaiseSpeed2Power.Evaluate(owner.shakePower);
		if (GameController.isLog)
		{
			UnityEngine.Debug.Log("raise speed:" + this.wantedSpeed);
		}
		this.accelebrationAngle = owner.shakePower * 5f;
		// Static, so the value set by the latest enter is what isOffLand reads.
		H_CarStateRaiseUp.maxMiddleRotateAngle = 2f + owner.shakePower * 3f;
		// Chosen so the speed reaches wantedSpeed after accelebrationAngle degrees (a = v²/2s).
		// E.g. shakePower 1 gives 5 degrees, and a wantedSpeed of 40 gives 1600*0.5/5 = 160
		// deg/s². It is negated for a left raise, which tilts toward negative angles.
		this.acceleration = this.wantedSpeed * this.wantedSpeed * 0.5f / this.accelebrationAngle;
		if (owner.isLeftRaise)
		{
			this.acceleration = -this.acceleration;
		}
	}

	/// <summary>
	/// Reads a float array at a fractional index, e.g. 1.25 returns a quarter of the way from
	/// list[1] to list[2]. Any index at or past the last slot returns the last value.
	/// </summary>
	public float getListIndexLerpValue(float[] list, float indexf)
	{
		int index = (int)indexf;
		if (index >= list.Length - 1)
		{
			return list[list.Length - 1];
		}
		return Mathf.Lerp(list[index], list[index + 1], indexf - (float)index);
	}

	public override void onMessage(H_Car owner, Telegram telegram)
	{
	}

	private bool isOffLand(bool isLeft, float angleZ)
	{
		if (isLeft)
		{
			return angleZ < -H_CarStateRaiseUp.maxMiddleRotateAngle;
		}
		return angleZ > H_CarStateRaiseUp.maxMiddleRotateAngle;
	}

	private bool isAccelerateOver(bool isLeft, float angleZ)
	{
		if (isLeft)
		{
			return angleZ < -this.accelebrationAngle;
		}
		return angleZ > this.accelebrationAngle;
	}

	public override void update(H_Car owner, float deltaTime)
	{
		if (!this.hasRotateMiddleOver)
		{
			owner.angleSpeed += deltaTime * ((!owner.isLeftRaise) ? accelerationMiddleRotate : -accelerationMiddleRotate);
			float z = owner.transform.localEulerAngles.z + owner.angleSpeed * deltaTime;
			owner.transform.localEulerAngles = new Vector3(0f, 0f, z);
			if (this.isOffLand(owner.isLeftRaise, MathHelper.getFixedAngle(owner.transform.localEulerAngles.z)))
			{
				owner.setWheelSpringState(!owner.isLeftRaise, false);
				this.hasRotateMiddleOver = true;
				owner.angleSpeed = 0f;
			}
		}
		else
		{
			owner.angleSpeed += deltaTime * this.acceleration;
			float shakeAngleZ = owner.shakeHelper.localEulerAngles.z + owner.angleSpeed * deltaTime;
			owner.shakeHelper.localEulerAngles = new Vector3(0f, 0f, shakeAngleZ);
			if (this.isAccelerateOver(owner.isLeftRaise, MathHelper.getFixedAngle(owner.shakeHelper.localEulerAngles.z)))
			{
				owner.stateMachine.changeState(H_CarStateRaiseDown.getInstance());
			}
		}
	}
}
