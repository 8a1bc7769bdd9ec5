/// <summary>
/// Singleton states for the car's state machine. The normal state turns periodic zombie shaking
/// back on, reports the hanging count to the task system, and keeps the engine sound going above
/// speed 1. The left-catch state plays the left catch clip and returns to normal once it stops,
/// zeroing the car's local rotation.
/// </summary>
public class H_CarStateNormal : State<H_Car>
{
    static H_CarStateNormal instance;
    private H_CarStateNormal() { }
    /// <summary>
    /// Lazily creates one shared instance; the state keeps no per-car data, since the owner is
    /// passed into each call.
    /// </summary>
    public static H_CarStateNormal getInstance()
    {
        if (instance == null)
        {
            instance = new H_CarStateNormal();
        }
        return instance;
    }

    public override void enter(H_Car owner)
    {
        owner.isUpdateShakeTurn = true;
        if (GameController.isLog)
        {
            UnityEngine.Debug.Log("H_CarStateNormal");
        }
        MonoInstance<H_TaskSystem>.instance.onZombieCatch(owner.getHangedZombieCount());
    }

    public override void onMessage(H_Car owner, Telegram telegram)
    {
    }

    public override void update(H_Car owner, float deltaTime)
    {
        // The engine sound is requested on every frame the car moves faster than 1.
        if(H_Car.speed > 1)
        {
            MonoInstance<AudioController>.instance.play(AudioType.CAR_ENGINE);
        }
    }
}

public class H_CarStateLeftCatch : State<H_Car>
{
    static H_CarStateLeftCatch instance;
    private H_CarStateLeftCatch() { }
    public static H_CarStateLeftCatch getInstance()
    {
        if (instance == null)
        {
            instance = new H_CarStateLeftCatch();
        }
        return instance;
    }

    public override void enter(H_Car owner)
    {
        owner.animCtrl.zombieCatch(true);
    }

    public override void onMessage(H_Car owner, Telegram telegram)
    {
    }

    public override void update(H_Car owner, float deltaTime)
    {
        // Once the catch clip has stopped, the car's local rotation is zeroed before it returns to
        // normal.
        if (!owner.animCtrl.isCurrentPlaying())
        {
            owner.transform.localEulerAngles = UnityEngine.Vector3.zero;
            owner.stateMachine.changeState(H_CarStateNormal.getInstance());
        }
    }
}
