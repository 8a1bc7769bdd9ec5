using UnityEngine;

/// <summary>
/// 死亡状态
/// </summary>
public class GameStateSaveMe : State<GameStateController>{
	private static GameStateSaveMe instance;
	private GameStateSaveMe(){}

	public static GameStateSaveMe getInstance(){
		if( instance == null ){
			instance = new GameStateSaveMe();
		}
		return instance;
	}

	public override void enter (GameStateController owner)
	{
		// The game is paused for the whole time in this state. Exit restores normal speed, so
		// every way out must go through the state machine for exit to run.
		Time.timeScale = 0;
	}

	public override void exit (GameStateController owner)
	{
		Time.timeScale = 1;
	}

	public override void onMessage (GameStateController owner, Telegram telegram)
	{
	}

	public override void onButtonDown (GameStateController owner, MyButton bt)
	{
	}

	public override void onButtonUp (GameStateController owner, MyButton bt)
	{
	}

	private void toOver( GameStateController owner ){

		if( owner.isEndless ){
			UIGameFailed.instance.isShowRecord = true;
			// The wave index is zero-based, so index 4 is reported as wave 5.
			int waveOver = MonoInstance<ZombieLevel>.instance.waveIndex + 1;
			// Only a strictly higher wave sets a new record; equalling the best is not one.
			if( waveOver > GameData.endless_G_max_waves){
				GameData.endless_G_max_waves = waveOver;
				UIGameFailed.instance.isNewRecord = true;
			}else{
				UIGameFailed.instance.isNewRecord = false;
			}
			UIGameFailed.instance.refreshRocordWaves( waveOver , GameData.endless_G_max_waves );
		}else{
			UIGameFailed.instance.isShowRecord = false;
			Platform.flurryEvent_onExitGunner(GameController.getCareerLevel (),false);
		}

		UIGameFailed.instance.isShowDistance = false;
		UIGameFailed.instance.refreshResultStat(0,owner.killed,owner.moneyAdd,owner.healthBagsAdd,owner.handGrenadesAdd,owner.landminesAdd);
		// The state changes before the UI switch, so exit restores time and GameStateOver.enter
		// saves the rewards first.
		owner.stateMachine.changeState( GameStateOver.getInstance() );
		MonoInstance<UISwitcher>.instance.changeUI( UIGameFailed.instance);
	}

	public override void onButtonClick (GameStateController owner, MyButton bt)
	{
		if( bt == UISureDialog.instance.uiGetter.btCancel){
			toOver(owner);
		}else if( bt == UISureDialog.instance.uiGetter.btOk ){
			int price = owner.getSaveMePrice();
			// When money is short, the state stays here and time stays paused while the store is
			// shown as a dialog.
			if( GameData.money >= price ){
				GameData.money -= price;
				owner.saveMeCount ++;
				owner.continueGame();
			}else{
				UIStore.instance.isDialog = true;
				UIStore.instance.refreshMoney(GameData.money);
				MonoInstance<UISwitcher>.instance.changeUI( UIStore.instance);
			}

		}
	}

	public override bool onBackPress (GameStateController owner)
	{
		// Back closes the store if it is showing. Otherwise it counts as declining and ends the
		// game.
		if( MonoInstance<UISwitcher>.instance.getCurrentUI(true) == UIStore.instance ){
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}else{
			toOver(owner);
		}
		return false;
	}

	public override void update (GameStateController owner, float deltaTime)
	{
	}
}
