/*
 * Plays a small shake animation with the opposite of isLeftRaise as its side flag, and hands back
 * to H_CarStateNormal as soon as the animation controller reports nothing is playing.
 */
using UnityEngine;

public class H_CarStateLittleShake : State<H_Car>
{
	private static H_CarStateLittleShake instance;

	private H_CarStateLittleShake()
	{
	}

	public static H_CarStateLittleShake getInstance()
	{
		if (H_CarStateLittleShake.instance == null)
		{
			H_CarStateLittleShake.instance = new H_CarStateLittleShake();
		}
		return H_CarStateLittleShake.instance;
	}

	public override void enter(H_Car owner)
	{
		owner.animCtrl.littleShake(!owner.isLeftRaise);
	}

	public override void onMessage(H_Car owner, Telegram telegram)
	{
	}

	public override void update(H_Car owner, float deltaTime)
	{
		if (!owner.animCtrl.isCurrentPlaying())
		{
			owner.stateMachine.changeState(H_CarStateNormal.getInstance());
		}
	}
}
