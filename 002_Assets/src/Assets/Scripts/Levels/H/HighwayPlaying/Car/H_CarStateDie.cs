/// <summary>
/// Crash end state. enter flags the car as dead, reports a game over with false and starts the
/// camera's death move from H_Car.speed_Z, read before setSpeedZero is called. It then swaps the
/// engine sound for the crash sound, hides the hanged-zombie progress, and resets and disables
/// H_Collector so its add methods return early. update does nothing, so the car stays here.
/// </summary>
public class H_CarStateDie : State<H_Car>
{
	private static H_CarStateDie instance;

	private H_CarStateDie()
	{
	}

	public static H_CarStateDie getInstance()
	{
		if (H_CarStateDie.instance == null)
		{
			H_CarStateDie.instance = new H_CarStateDie();
		}
		return H_CarStateDie.instance;
	}

	public override void enter(H_Car owner)
	{
		owner.hasDie = true;
		MonoInstance<H_GameStateController>.instance.onGameOver(false);
		MonoInstance<H_CameraController>.instance.startCarDieMove(H_Car.speed_Z);
		owner.setSpeedZero();
		MonoInstance<AudioController>.instance.play(AudioType.CAR_CRASH);
		MonoInstance<AudioController>.instance.stop(AudioType.CAR_ENGINE);
		owner.hideHangedZombiesProgress();
		MonoInstance<H_Collector>.instance.resetProgress();
		MonoInstance<H_Collector>.instance.enabled = false;
	}

	public override void onMessage(H_Car owner, Telegram telegram)
	{
	}

	public override void update(H_Car owner, float deltaTime)
	{
	}
}
