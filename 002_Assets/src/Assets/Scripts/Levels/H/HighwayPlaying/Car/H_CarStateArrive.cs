/*
 * Arrival sequence for the car. Over its time in state, the shared road speed H_Car.speed blends
 * down to zero while the car's own forward speed ramps up to owner.normalSpeed and moves carRoot
 * forward. The shake and body rotations ease back to identity and the engine volume fades. enter
 * snapshots every start value that update interpolates from, so it must run first.
 */
using UnityEngine;

public class H_CarStateArrive : State<H_Car>
{
	private float forwardSpeed;

	private float startBackSpeed;

	private Quaternion startShakeRotation;

	private Quaternion startCarRotation;

	private float startEngineVolume;

	private static H_CarStateArrive instance;

	private H_CarStateArrive()
	{
	}

	public static H_CarStateArrive getInstance()
	{
		if (H_CarStateArrive.instance == null)
		{
			H_CarStateArrive.instance = new H_CarStateArrive();
		}
		return H_CarStateArrive.instance;
	}

	public override void enter(H_Car owner)
	{
		this.forwardSpeed = 0f;
		this.startBackSpeed = H_Car.speed;
		this.startShakeRotation = owner.shakeHelper.localRotation;
		this.startCarRotation = owner.transform.localRotation;
		this.startEngineVolume = MonoInstance<AudioController>.instance.audioCarEngine.volume;
	}

	public override void onMessage(H_Car owner, Telegram telegram)
	{
	}

	public override void update(H_Car owner, float deltaTime)
	{
		// The 0.5 factor stretches this blend over 2 seconds, while the forward speed and both
		// rotations reach their targets after 1 second, since Mathf.Lerp clamps t to 1.
		H_Car.speed = Mathf.Lerp(this.startBackSpeed, 0f, owner.stateMachine.timeInState * 0.5f);
		this.forwardSpeed = Mathf.Lerp(0f, owner.normalSpeed, owner.stateMachine.timeInState);
		owner.carRoot.position += Vector3.forward * this.forwardSpeed * deltaTime;
		owner.shakeHelper.localRotation = Quaternion.Lerp(this.startShakeRotation, Quaternion.identity, owner.stateMachine.timeInState);
		owner.transform.localRotation = Quaternion.Lerp(this.startCarRotation, Quaternion.identity, owner.stateMachine.timeInState);
		// The volume also fades over 2 seconds; once it reaches zero this check stops writing it.
		if (MonoInstance<AudioController>.instance.audioCarEngine.volume > 0f)
		{
			MonoInstance<AudioController>.instance.audioCarEngine.volume = Mathf.Lerp(this.startEngineVolume, 0f, owner.stateMachine.timeInState * 0.5f);
		}
	}
}
