/*
 * Second half of a two-wheel raise, entered from H_CarStateRaiseUp with owner.angleSpeed carried
 * over. The shakeHelper tilt is integrated each frame until it passes 90 degrees (H_CarStateDie)
 * or falls back past 0 and lands. Landing starts a spring-return phase that bounces the tilt under
 * a computed deceleration and lerps the body's z back to 0 over owner.timeRegulator's period. Both
 * rotations are then zeroed and the car returns to H_CarStateNormal.
 */
using UnityEngine;

public class H_CarStateRaiseDown : State<H_Car>
{
	private float angleGravity = 500f;

	private float maxSpeed = 1000f;

	private float angleAcceleration;

	private bool isSpringReturn;

	private float startAngle;

	private float startSpeed;

	private bool hasFirstReturn;

	private static H_CarStateRaiseDown instance;

	private H_CarStateRaiseDown()
	{
	}

	public static H_CarStateRaiseDown getInstance()
	{
		if (H_CarStateRaiseDown.instance == null)
		{
			H_CarStateRaiseDown.instance = new H_CarStateRaiseDown();
		}
		return H_CarStateRaiseDown.instance;
	}

	public override void enter(H_Car owner)
	{
		this.isSpringReturn = false;
		this.hasFirstReturn = false;
		this.startSpeed = owner.angleSpeed;
	}

	public override void onMessage(H_Car owner, Telegram telegram)
	{
	}

	/// <summary>
	/// Shifts the clamped tilt around the 45 degree midpoint and divides by 45, e.g. a left raise
	/// at -60 becomes -15/45 = -0.333. It then reshapes the magnitude with
	/// curveCarRaiseAccelerate2Angle, keeping the sign, and scales by angleGravity. After the first
	/// return, steering adds steerFactorQueue.realValue times 300 times one minus that shaped
	/// magnitude.
	/// </summary>
	private void calcAcceletation(H_Car owner, float angleZ)
	{
		float normalizedAngle = 0f;
		if (owner.isLeftRaise)
		{
			angleZ = Mathf.Clamp(angleZ, -90f, 0f);
			angleZ += 45f;
		}
		else
		{
			angleZ = Mathf.Clamp(angleZ, 0f, 90f);
			angleZ -= 45f;
		}
		normalizedAngle = angleZ / 45f;
		float sign = normalizedAngle / Mathf.Abs(normalizedAngle);
		normalizedAngle = sign * MonoInstance<H_GameStateController>.instance.curveCarRaiseAccelerate2Angle.Evaluate(Mathf.Abs(normalizedAngle));
		float gravityAcceleration = this.angleGravity * normalizedAngle;
		if (!this.hasFirstReturn)
		{
			this.angleAcceleration = gravityAcceleration;
		}
		else
		{
			this.angleAcceleration = gravityAcceleration + owner.steerFactorQueue.realValue * (300f * (1f - Mathf.Abs(normalizedAngle)));
		}
	}

	public bool isDie(bool isLeft, float angleZ)
	{
		if (isLeft)
		{
			return angleZ < -90f;
		}
		return angleZ > 90f;
	}

	public bool isLand(bool isLeft, float angleZ)
	{
		if (isLeft)
		{
			return angleZ > 0f;
		}
		return angleZ < 0f;
	}

	/// <summary>
	/// Buckets the landing speed into a bounce distance in degrees: above 50 gives 4, above 30
	/// gives 3, above 20 gives 2, above 5 gives 1, otherwise 0.5. The result is negative for a left
	/// raise.
	/// </summary>
	public float getSpringAngle(bool isLeft, float angleSpeed)
	{
		float springAngle = 0.5f;
		if (!isLeft)
		{
			angleSpeed = -angleSpeed;
		}
		if (angleSpeed > 50f)
		{
			springAngle = 4f;
		}
		else if (angleSpeed > 30f)
		{
			springAngle = 3f;
		}
		else if (angleSpeed > 20f)
		{
			springAngle = 2f;
		}
		else if (angleSpeed > 5f)
		{
			springAngle = 1f;
		}
		if (isLeft)
		{
			springAngle = -springAngle;
		}
		return springAngle;
	}

	public bool isSpringReturnOver(bool isLeft, float angleZ)
	{
		if (isLeft)
		{
			return angleZ > 180f;
		}
		return angleZ < 180f;
	}

	public override void update(H_Car owner, float deltaTime)
	{
		if (!this.isSpringReturn)
		{
			// localEulerAngles reports 0..360, so values above 180 are folded into a signed tilt.
			float z = owner.shakeHelper.localEulerAngles.z;
			if (z > 180f)
			{
				z -= 360f;
			}
			this.calcAcceletation(owner, z);
			owner.angleSpeed += deltaTime * this.angleAcceleration;
			owner.angleSpeed = Mathf.Clamp(owner.angleSpeed, -this.maxSpeed, this.maxSpeed);
			// Latches once the speed has reversed against the entry speed or the tilt exceeds 22
			// degrees; from then on steering feeds into the acceleration.
			if (!this.hasFirstReturn && (owner.angleSpeed * this.startSpeed < 0f || Mathf.Abs(z) > 22f))
			{
				this.hasFirstReturn = true;
			}
			float newAngleZ = owner.shakeHelper.localEulerAngles.z + owner.angleSpeed * deltaTime;
			owner.shakeHelper.localEulerAngles = new Vector3(0f, 0f, newAngleZ);
			z = owner.shakeHelper.localEulerAngles.z;
			if (z > 180f)
			{
				z -= 360f;
			}
			if (this.isDie(owner.isLeftRaise, z))
			{
				owner.stateMachine.changeState(H_CarStateDie.getInstance());
				return;
			}
			if (this.isLand(owner.isLeftRaise, z))
			{
				this.isSpringReturn = true;
				owner.setWheelSpringState(true, true);
				owner.angleSpeed *= 0.4f;
				float springAngle = this.getSpringAngle(owner.isLeftRaise, owner.angleSpeed);
				// Constant deceleration from v²/(2s), and 2v/a is the time to rise and fall back.
				// E.g. a left raise landing at 40 deg/s after damping gets springAngle -3,
				// acceleration 1600*0.5/-3 ≈ -266.7 and a period of 80/266.7 ≈ 0.3 s.
				this.angleAcceleration = owner.angleSpeed * owner.angleSpeed * 0.5f / springAngle;
				owner.timeRegulator.setTimePeriod(2f * owner.angleSpeed / -this.angleAcceleration);
				owner.timeRegulator.reset();
				this.startAngle = owner.transform.localEulerAngles.z;
			}
		}
		else
		{
			owner.angleSpeed += deltaTime * this.angleAcceleration;
			float returnAngleZ = owner.shakeHelper.localEulerAngles.z + owner.angleSpeed * deltaTime;
			owner.shakeHelper.localEulerAngles = new Vector3(0f, 0f, returnAngleZ);
			owner.transform.localEulerAngles = new Vector3(0f, owner.transform.localEulerAngles.y, Mathf.LerpAngle(this.startAngle, 0f, owner.timeRegulator.getNormalizedTime()));
			if (this.isSpringReturnOver(owner.isLeftRaise, owner.shakeHelper.localEulerAngles.z) || owner.timeRegulator.isReady(deltaTime))
			{
				owner.shakeHelper.localEulerAngles = Vector3.zero;
				owner.transform.localEulerAngles = Vector3.zero;
				owner.stateMachine.changeState(H_CarStateNormal.getInstance());
			}
		}
	}
}
