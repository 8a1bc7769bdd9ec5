/*
 * A singleton state for the screen before battle. The play button starts the round, or ends it at
 * once when GameController.isDirectToOver is set. The night-vision button brightens the dark night
 * scene.
 */
using UnityEngine;
//炮手场景的准备状态
public class GameStatePrepare: State<GameStateController >{
	
	private static GameStatePrepare instance;
	
	private GameStatePrepare () {}
	
	public static GameStatePrepare getInstance()
    {
        if (instance == null)
            instance = new GameStatePrepare();
        return instance;
    }
	
	public  override  void enter( GameStateController  owner)
	{
	}

	public  override  void onMessage( GameStateController  owner, Telegram telegram)
	{
		
	}

	public  override  void onButtonDown( GameStateController  owner, MyButton  bt){
		
	}

	public  override  void onButtonUp( GameStateController owner, MyButton bt){
		
	}
	
	public  override  void onButtonClick( GameStateController owner, MyButton bt)
	{
		if (bt == UIPrepare.instance.uiGetter.btPlay) {	//准备进入战斗试试状态的处理
			// With isDirectToOver, endless always ends as a defeat, and career ends as
			// isDirectToOver_Win says.
			if (!GameController.isDirectToOver) {
				owner.startGame();
			}else {
				if (owner.isEndless) {			//无尽模式的假结算？
					owner.onGameOver(false);
				}else {
					owner.onGameOver(GameController.isDirectToOver_Win);
				}
			}
		}else if (bt == UIPrepare.instance.uiGetter.btNightVision){	//如果是要开启夜视仪？
			// Moves from the darkest night state to normal night and hides the button.
			NightMode.instance.startLerpNightDark2Night();
			UIPrepare.instance.enableNightVision(false);
		}
	}
	
	public  override  bool onBackPress( GameStateController owner)
    {
        return true;
    }
	
	public  override  void update( GameStateController owner, float deltaTime)
	{
		
	}
}
