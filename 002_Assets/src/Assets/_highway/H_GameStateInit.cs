/// <summary>
/// The empty starting state of the highway state machine. It is a single instance created on first
/// request, and all of its handlers do nothing except onBackPress, which returns true for every
/// back press.
/// </summary>
public class H_GameStateInit : State<H_GameStateController>
{
	private static H_GameStateInit instance;
	
	private H_GameStateInit () { }
	
	public static H_GameStateInit getInstance()
	{
		if (instance == null)
		{
			instance = new H_GameStateInit ();
		}
		return instance;
	}

    public override void enter(H_GameStateController owner)
    {
    }

    public override void onMessage(H_GameStateController owner, Telegram telegram)
    {
    }

    public override void onButtonDown(H_GameStateController owner, MyButton bt)
    {
    }

    public override void onButtonUp(H_GameStateController owner, MyButton bt)
    {
    }

    public override void onButtonClick(H_GameStateController owner, MyButton bt)
    {
    }

    public override bool onBackPress(H_GameStateController owner)
    {
        return true;
    }

    public override void update(H_GameStateController owner, float deltaTime)
    {
    }
}
