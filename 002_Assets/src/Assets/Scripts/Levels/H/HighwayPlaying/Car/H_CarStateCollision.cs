/*
 * Short collision state: on entry it flags the car as colliding, stops it and plays the main
 * camera's animation, and after more than one second in state it clears the flag and returns to
 * H_CarStateNormal.
 */
using UnityEngine;

public class H_CarStateCollision : State<H_Car>
{
	private static H_CarStateCollision instance;

	private H_CarStateCollision()
	{
	}

	public static H_CarStateCollision getInstance()
	{
		if (H_CarStateCollision.instance == null)
		{
			H_CarStateCollision.instance = new H_CarStateCollision();
		}
		return H_CarStateCollision.instance;
	}

	public override void enter(H_Car owner)
	{
		owner.hasCollsion = true;
		owner.setSpeedZero();
		Camera.main.animation.Play();
	}

	public override void onMessage(H_Car owner, Telegram telegram)
	{
	}

	public override void update(H_Car owner, float deltaTime)
	{
		if (owner.stateMachine.timeInState > 1f)
		{
			owner.hasCollsion = false;
			owner.stateMachine.changeState(H_CarStateNormal.getInstance());
		}
	}
}
