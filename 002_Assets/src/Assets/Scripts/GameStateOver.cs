/*
 * Game-over state, shared through one lazily created instance, whose enter adds the owner's round
 * rewards to GameData, saves, removes every level 1–3 zombie and resets the zombie list. update
 * waits on a victory for one full press-and-release before forcing the result display.
 * onButtonClick routes buttons from the completion screen and the failure screen to scene loads or
 * the lottery UI. hasTouchEnter lives on the shared instance, so enter must reset it each time the
 * state is entered.
 */
using UnityEngine;

/// <summary>
/// 结束状态
/// </summary>
public class GameStateOver : State<GameStateController>{
	private bool hasTouchEnter;
	private static GameStateOver instance;
	/// <summary>
	/// Creates the instance on first call and returns that same object afterwards, so all owners
	/// share its hasTouchEnter flag.
	/// </summary>
	public static GameStateOver getInstance(){
		if( instance == null ){
			instance = new GameStateOver();
		}
		return instance;
	}

	public override void enter (GameStateController owner)
	{
		// All four reward counters are added before saveAllData, so the saved data already
		// includes this round's gains.
		GameData.money += owner.moneyAdd;
		GameData.handGrenades += owner.handGrenadesAdd;
		GameData.landmines += owner.landminesAdd;
		GameData.healthBags += owner.healthBagsAdd;
		GameData.saveAllData();
		// Clears any press recorded in an earlier visit, so only a press that begins in this state
		// can end the result animation.
		hasTouchEnter = false;
		MonoInstance<FactoryController>.instance.destroyAllType( ObjectType.ZOMBIE_L1 );
		MonoInstance<FactoryController>.instance.destroyAllType( ObjectType.ZOMBIE_L2 );
		MonoInstance<FactoryController>.instance.destroyAllType( ObjectType.ZOMBIE_L3 );
		MonoInstance<ZombieListGetter>.instance.reset();

		// Counts game overs across rounds; for example, the first makes 1 with no call, and the
		// second reaches 2, resets to 0 and calls Platform.showFullScreenSmall.
		GameController.gameOverCount ++;
		if( GameController.gameOverCount >= 2 ){
			GameController.gameOverCount = 0;
			Platform.showFullScreenSmall();
		}
		MonoInstance<AttackRange>.instance.hide();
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

	public override void onButtonClick (GameStateController owner, MyButton bt)
	{
		// A screen's buttons are compared only when its uiGetter exists; the completion and
		// failure checks are independent, so one click is tested against both.
		if( UIGameComplete.instance.uiGetter != null){
			if( bt == UIGameComplete.instance.uiGetter.btRetry ){
				// Retry on a non-final mission first lowers the career level by one; for example,
				// 3 becomes 2 and loads the carport scene, while 2 becomes 1, which is below 2, so
				// scene 2 is loaded.
				if( !GameController.isFinnalMission() ){
					GameController.setCareerLevel(GameController.getCareerLevel() -1);
				}
				if( GameController.getCareerLevel() < 2 ){
					MonoInstance<UISwitcher>.instance.loadScene(2);
				}else{
					GameController.loadCarportScene();
				}
			}else if( bt == UIGameComplete.instance.uiGetter.btNext){
				GameController.loadMenuScene();
			}else if( bt == UIGameComplete.instance.uiGetter.btLottery ){
				// freeRotate runs only when the current mission has no free lottery, but the
				// lottery UI is switched to in both cases.
				if( !GameController.hasCurrentMissionFreeLottery() ){
					UILottery.instance.freeRotate();
				}
				MonoInstance<UISwitcher>.instance.changeUI(UILottery.instance);
			}

		}

		if( UIGameFailed.instance.uiGetter != null){
			if( bt == UIGameFailed.instance.uiGetter.btExit ){
				GameController.loadMenuScene();
			}else if( bt == UIGameFailed.instance.uiGetter.btContinue ){
				GameController.loadMenuScene();
			}else if( bt == UIGameFailed.instance.uiGetter.btRestart){
				GameController.loadCarportScene();
			}
		}
	}
	public override bool onBackPress (GameStateController owner)
	{
		// Returns true for every back press while this state is active.
		return true;
	}

	public override void update (GameStateController owner, float deltaTime)
	{
		if( owner.isVictory){
			// The tap check runs only on a victory, until the result animation is marked over, and
			// not while a UI transition is in progress.
			if( !owner.hasResultAnimOver  &&!MonoInstance<UISwitcher>.instance.isUIChanging){
				bool isEndGame = false;
				if(Application.platform == RuntimePlatform.Android ){
					if(Input.touchCount > 0){
						// On Android only the first touch counts: Began arms the flag, and a later
						// Ended or Canceled phase on an armed touch ends the animation.
						if( Input.GetTouch(0).phase == TouchPhase.Began){
							hasTouchEnter = true;
						}else if( hasTouchEnter ){
							if( Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled ){
								isEndGame = true;
							}
						}
					}
				}else{
					// Elsewhere the left mouse button is used: press arms the flag, and release
					// while armed ends the animation; both can happen within one frame.
					if( Input.GetMouseButtonDown(0) ){
						hasTouchEnter = true;
					}
					if( Input.GetMouseButtonUp(0)  &&hasTouchEnter){
						isEndGame = true;
					}
				}
				if( isEndGame ){
					UIGameComplete.instance.forceShowResult();
					// Setting hasResultAnimOver keeps this block from running again on later
					// frames.
					owner.hasResultAnimOver = true;
					// Turns global widget input back on before the tutorial hook and unlock hint
					// run.
					UIWidget.isAllIgnoreInput = false;


					MonoInstance<TutorialController>.instance.onGameComplete();
					UIGameComplete.instance.showUnlockHint( GameController.endGameUnlockHint );
				}
			}
		}
	}
}
