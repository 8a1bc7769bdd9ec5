/*
 * A singleton pause state. Entering it freezes Time.timeScale, plays the pause sound and saves all
 * data; leaving it restores time, applies camera sensitivity again and plays the sound again. Its
 * buttons resume play, load the carport or menu scene, or open the gunner settings.
 */
using UnityEngine;
//游戏暂停状态的处理
public class GameStatePause: State<GameStateController >{
	
	private static GameStatePause instance;
	
	private GameStatePause () {}
	
	public static GameStatePause getInstance()
    {
        if (instance == null)
            instance = new GameStatePause();
        return instance;
    }
	
	public  override  void enter( GameStateController  owner)
	{
		Time.timeScale = 0;
		AudioController.instance.play(AudioType.GAME_PAUSE_RESUME);
		GameData.saveAllData();
	}
	public  override  void exit( GameStateController owner)
	{
		Time.timeScale = 1;
		CameraController.instance.setSensitivity(GameData.getNormalizeGunnerSensitivity());
		AudioController.instance.play(AudioType.GAME_PAUSE_RESUME);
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
		if (bt == UIPause.instance.uiGetter.btResume) {
			owner.stateMachine.backToPreState();
			UISwitcher.instance.backToLastUI();
		}else if (bt == UIPause.instance.uiGetter.btRestart) {
			// Time scale is global and stays set across scene loads, so it is reset before the
			// scene changes.
			Time.timeScale = 1;
			GameController.loadCarportScene();
		}else if (bt == UIPause.instance.uiGetter.btQuit) {
			Time.timeScale = 1;
			GameController.loadMenuScene();
		}else if (bt == UIPause.instance.uiGetter.btOption) {
			UISetting.instance.showState = UISetting.ShowState.GUNNER_SETTING;
			UISwitcher.instance.changeUI(UISetting.instance);
		}
	}
	
	public  override  bool onBackPress( GameStateController owner)
    {
        // Back leaves the state only from the pause screen. Returning true still makes the
        // controller pop the UI, so from settings back returns to pause.
        if (UISwitcher.instance.getCurrentUI(true) == UIPause.instance)
        {
            owner.stateMachine.backToPreState();
        }
        return true;
    }

	public  override  void update( GameStateController owner, float deltaTime)
	{
		
	}
}
