/*
 * Runs one gunner level from setup to result. Awake picks the mode, the night state and the camera
 * arc, init wires up the UI, tasks and presets, and Start either calls init at once or plays the
 * car-in intro first. Button and back-key input goes to a StateMachine whose states (prepare,
 * playing, pause, save-me, over) call back into startGame, continueGame and onGameOver. Items
 * picked up in play are kept in the *Add counters and shown as GameData stock plus those counters.
 * Non-money drops are queued with their fly-in time and credited by Update when that time runs
 * out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 炮手关卡的总控制
/// </summary>
public class GameStateController: MonoInstance<GameStateController>
{
	public const int HEALTH_BAG_ADD = 200;
	
	public bool isEndless;	//是否是无尽模式
	/// <summary>
	/// Endless stage counter. delayClearPreset uses it modulo the night flag list to choose day or
	/// night for each new stage, and reset sets it back to 0.
	/// </summary>
	public int endlessStage;
	public int killed;
	/// <summary>
	/// Money earned this run. Money drops add to it at once, and a career victory adds the mission
	/// bonus in onGameOverImp before it is shown and stored as the recent level reward.
	/// </summary>
	public int moneyAdd;	//完成关卡的额外奖励？
	/// <summary>
	/// Items picked up this run, kept apart from GameData stock. The HUD shows stock plus these,
	/// and the playing state spends stock before them.
	/// </summary>
	public int healthBagsAdd; 
	public int handGrenadesAdd;
	public int landminesAdd;
	
	public UIBase[] uiList;
	
	
	public StateMachine<GameStateController > stateMachine;
	public bool isClampCameraAngle;//是否限制旋转角度
	public CarDirection startLookDirection;
	public CarDirection[] canLookDirections;
	public bool isTwoDirecontStartLookLeft;
	/// <summary>
	/// Starts at 4 and, outside endless mode, comes from the level data. In career mode a count of
	/// 3 or fewer clamps the camera to that many neighbouring directions.
	/// </summary>
	public int canLookDirectionCount;
	public bool isPauseCreateZombie;	//暂时不创建僵尸？
	public bool isPauseGame;
	public bool isLockBackButton;
	public CameraController cameraCtrl;
	
	public int totalShootCount;
	public int shootHitCount;
	
	public ShockWaveEmitter shockWaveEmitter;
	
	public bool isShowItemStore;//物品商店是否开启
	
	/// <summary>
	/// These four lists form one queue of pending drops and must stay the same length.
	/// addButtonGetSth appends to all of them, and Update removes index 0 from all of them
	/// together.
	/// </summary>
	List<float> remainTimeList = new List<float>();
	List<MyButton> btList = new List<MyButton>();
	
	List<int> bonusAddCountList = new List<int>();			//额外放弃掉落道具下数量？
	List<BonusType> bonusTypeList = new List<BonusType> ();	//额外的掉落列表？
	
	public ZombieLevelData levelData;
	
	/// <summary>
	/// Built once in Awake and handed to every UI in uiList, so button events from any of them
	/// reach the current state.
	/// </summary>
	MyButton.ButtonEvent onBtClick;
	MyButton.ButtonEvent onBtDown;
	MyButton.ButtonEvent onBtUp;
	
	public bool hasResultAnimOver;
	public bool isVictory;
	
	public int saveMeCount;
	
	public GUITexture imgEndlessBlack;
	
	public AnimationCurve curveExplodeDamage;
	
	public bool hasOver;
	public bool isNightMode;//是否是夜场模式
	/// <summary>
	/// Filled in Awake in endless mode only. An entry equal to 2 means night: index 0 decides the
	/// first stage, and endlessStage modulo the length decides later stages.
	/// </summary>
	int[] endlessNightModeFlagList;//无尽模式的夜场关卡标志
	
	/// <summary>
	/// True while the car-in intro plays. init then switches to the prepare UI with changeUI
	/// instead of initUI.
	/// </summary>
	bool isCarInAnim;
	
	void Awake(){
		base.Awake();
		if (GameController.gameMode == GameMode.ENDLESS_G) {
			isEndless = true;
		}
		// Endless data is parsed only when both the parse flag and endless mode are set.
		if (GameController.isParseData && isEndless) {
			DataParser.parseEndless_Gunner();
		}
		onBtClick = new MyButton.ButtonEvent(onButtonClick);
		onBtDown = new MyButton.ButtonEvent(onButtonDown);
		onBtUp = new MyButton.ButtonEvent(onButtonUp);
		// Each UI in uiList gets the same three callbacks.
		foreach (UIBase ui in uiList) {
			ui.registerExternalButtonEvent(onBtClick, onBtDown, onBtUp);
		}
		//随机朝向
		startLookDirection = (CarDirection)UnityEngine.Random.Range(0, 4);
		//如果拿起教程
		if (GameController.isAddTutorial && !GameData.tutorialCompleteList[15]) {
			startLookDirection = CarDirection.BACK;
		}
		
		canLookDirectionCount = 4;	//可以瞄准的方向
		
		if (!isEndless) {
			levelData = ZombieData.getLevelData(GameController.getGunnerLevelIndex());	//僵尸关卡的配置信息
			canLookDirectionCount = levelData.canLookDirectionCount;//可以瞄准的方向数目
			isNightMode = GameController.missionNightModeList[GameController.getCareerLevel()];
		} else {
			// In endless mode night for the first stage depends only on whether the first random
			// value is 2.
			endlessNightModeFlagList = MathHelper.getRandomNoRepeatNums(3);	//随机保存3个
			if(endlessNightModeFlagList[0] == 2){	//技术值判定
				isNightMode = true;
			}else{
				isNightMode = false;
			}
		}
		
		// Only career mode sets the clamp here; endless keeps 4 directions, and the flag stays as
		// set on the component.
		if (GameController.gameMode == GameMode.CAREER && canLookDirectionCount <= 3) {	//能瞄准方向数小于等于3个的时候，限制摄像机转动范围
			isClampCameraAngle = true;
		}
		if(isClampCameraAngle){//如果限制了转动范围？
			canLookDirections = new CarDirection[canLookDirectionCount];
			// canLookDirections holds consecutive directions mod 4 around the start. With start 2,
			// one direction gives [2]; two give [2,3], or [1,2] via 2-1+4=5; three start at 5 and
			// give [1,2,3], keeping the start in the middle.
			int startIndex = 0;
			if (canLookDirectionCount == 1) {
				startIndex = (int)startLookDirection;
			} else if (canLookDirectionCount == 2) {
				isTwoDirecontStartLookLeft = UnityEngine.Random.Range(0, 2) == 0;
				startIndex = (int)(isTwoDirecontStartLookLeft ? startLookDirection:((CarDirection)((int)startLookDirection-1+4)));
			} else if (canLookDirectionCount == 3) {
				startIndex = (int)startLookDirection - 1 + 4;
			}
			for (int i = 0; i < canLookDirections.Length; i ++) {
				canLookDirections[i] = (CarDirection)((startIndex + i) % 4);
			}
		}
		// The camera controller gets the start direction and count whether or not clamping is on.
		cameraCtrl.setStartRotation(startLookDirection, canLookDirectionCount);
		
		GameData.hasFirstEnterGame = true;
		hasOver = false;
		
		// The machine gets its first state only in init, so init must not run before Awake.
		stateMachine = new StateMachine<GameStateController>(this);
		
		// Reports entry to the platform layer, with the career level outside endless mode.
		if (isEndless) {
			Platform.flurryEvent_onEnterGunnerEndless();
		} else {
			Platform.flurryEvent_onEnterGunner(GameController.getCareerLevel());
		}
	}
	
	void OnDestroy(){
		base.OnDestroy();
		// init set this to the controller's onBuyMoney. Clearing it stops purchases from calling
		// into a destroyed controller.
		GameController.onBuyMoney = null;
	}
	
	public void init(){
		// Enters the prepare state. isCarInAnim chooses initUI on the direct path and changeUI
		// after the car-in intro.
		stateMachine.initState( GameStatePrepare.getInstance());
		if (!isCarInAnim) {
			UISwitcher.instance.initUI( UIPrepare.instance);
		}else {
			UISwitcher.instance.changeUI(UIPrepare.instance);
		}
		// Kills are counted from here on. onZombieDie skips self-exploding zombies.
		EventManager.registerZombieDieEvent(onZombieDie);
		UIPlaying.instance.updateKilled(killed);
		bool isShowNightHint = false;
		// If the night-vision tutorial is pending, the scene starts fully dark, the task panel is
		// hidden and the night-vision button is shown; otherwise night or day is set directly.
		// isShowNightHint then keeps the task panel hidden below.
		if (NightMode.instance != null) {
			if (isNightMode) {
				if (GameController.isAddTutorial && !MonoInstance<TutorialController>.instance.isTutorialCompleted(TutorialType.OPEN_NIGHT_VISION)) {
					UIPrepare.instance.enableNightVision(true);
					UIPrepare.instance.enableTasksView(false);
					NightMode.instance.setNightState(NightMode.State.NIGHT_DARK);
					MonoInstance<TutorialController>.instance.onGunnerNightModeEnter();
					isShowNightHint = true;
				}else {
					NightMode.instance.setNightState(NightMode.State.NIGHT);
				}
			} else {
				NightMode.instance.setNightState(NightMode.State.DAY);
			}
		}
		MonoInstance<TutorialController>.instance.onGunnerEnter();
		GameController.onBuyMoney = new GameController.OnBuyMoney(onBuyMoney);
		UIPlaying.instance.refreshHandGrenadeNum(GameData.handGrenades);
		UIPlaying.instance.refreshLandmineNum(GameData.landmines);
		UIPlaying.instance.refreshHealthBagNum(GameData.healthBags);
		// Sensitivity is applied once here; the pause state applies it again on leaving pause.
		MonoInstance<CameraController>.instance.setSensitivity(GameData.getNormalizeGunnerSensitivity());
		if (!isEndless) {
			// Career levels load their tasks from the level data. The panel is shown only when no
			// night hint is up and either tutorials are off or the welcome tutorial is done.
			MonoInstance<TaskSystem>.instance.init(levelData.levelTaskIndexList, levelData.levelTaskConditionList);
			if (!isShowNightHint) {
				if (!GameController.isAddTutorial || MonoInstance<TutorialController>.instance.isTutorialCompleted(TutorialType.G_WELCOM)) {
					UIPrepare.instance.enableTasksView(true);
				}else {
					UIPrepare.instance.enableTasksView(false);
				}
			}
			UIPrepare.instance.refreshTasks(MonoInstance<TaskSystem>.instance.getCurrentTaskLongNames(), MonoInstance<TaskSystem>.instance.getCurrentTaskConditons());
		} else {
			UIPrepare.instance.enableTasksView(false);
		}
		if (isEndless) {
			// Endless presets are created with null counts; delayClearPreset does the same for
			// each new stage.
			MonoInstance<PresetObjectController>.instance.createPresets(null);
		} else {
			MonoInstance<PresetObjectController>.instance.createPresets(levelData.presetCountList);
		}
		if (!GameController.isRocketCarportUnlocked()) {
			UIPlaying.instance.lockRocketButton(true);
		}
		if (!GameController.isHandLandItemUnlocked()) {
			UIPlaying.instance.hideItemPack(true);
		}
		// These callbacks lock and unlock widget input around the result animation.
		UIGameComplete.instance.onResultAnimStart = onResultAnimStart;
		UIGameComplete.instance.onResultAnimEnd = onResultAnimEnd;
	}
	
	void Start () {
		// There are three ways in. With no CarInController, init runs now. In night mode the
		// car-in object is destroyed and init runs now. Otherwise the intro plays under UICarIn
		// and isCarInAnim stays true for the later init.
		isCarInAnim = false;
		MonoInstance<AudioController>.instance.play(AudioType.GUNNER);
		if (MonoInstance<CarInController>.instance == null) {
			UIPrepare.instance.defaultSwitchType = CommonUISwitchAnimType.UP_DOWN_DOOR;
			init();
		} else if(isNightMode){
			MonoInstance<CarInController>.instance.destroy();
			UIPrepare.instance.defaultSwitchType = CommonUISwitchAnimType.UP_DOWN_DOOR;
			init();
		}else {
			isCarInAnim = true;
			MonoInstance<CarInController>.instance.startCarIn();
			UISwitcher.instance.initUI(UICarIn.instance);
		}
	}
	
	void Update () {
		// Escape first closes the small full-screen panel if it is showing, and does nothing else
		// this frame.
		if (Input.GetKeyDown(KeyCode.Escape) && Platform.isFullScreenSmallShowing()) {
			Platform.hideFullScreenSmall();
			return;
		}
		// Back is ignored while the UI is switching or while it is locked. The current state
		// decides, and a true result also pops the UI stack.
		if (Input.GetKeyDown(KeyCode.Escape) && !UISwitcher.instance.isUIChanging && !isLockBackButton) {
			if (stateMachine.handleBackPress()) {
				UISwitcher.instance.backToLastUI();
			}
		}
		stateMachine.update(Time.deltaTime);
		// Every pending drop timer counts down, then only the head of the queue is tested. An
		// expired head is credited and removed from all four lists, and i = -1 restarts the check
		// at index 0. The first head that has not expired ends the loop, so no drop is credited
		// before those queued ahead of it.
		for (int i = 0; i < remainTimeList.Count; i ++) {
			remainTimeList[i] -= Time.deltaTime;
		}
		for (int i = 0; i < remainTimeList.Count; i ++) {
			if (remainTimeList[i] < 0) {
				onButtonGetSth(bonusTypeList[0], bonusAddCountList[0], btList[0]);
				remainTimeList.RemoveAt(0);
				btList.RemoveAt(0);
				bonusTypeList.RemoveAt(0);
				bonusAddCountList.RemoveAt(0);
				i = -1;
			}else {
				break;
			}
		}
		
	}

	void onButtonDown(MyButton bt){
		stateMachine.handleButtonDown(bt);
	}
	
	void onButtonUp(MyButton bt){
		stateMachine.handleButtonUp(bt);
	}
	
	public void onButtonClick(MyButton bt){
		stateMachine.handleButtonClick(bt);
	}

	//开始游戏
	public void startGame(){
		// Called from the prepare state's play button. It starts tasks, the playing state and UI,
		// and the zombie level, then clears shot counts, the store flag, screen blood and hasOver.
		MonoInstance<TaskSystem>.instance.onStartGame();
		stateMachine.changeState( GameStatePlaying.getInstance());
		UISwitcher.instance.changeUI( UIPlaying.instance);
		MonoInstance<ZombieLevel>.instance.startLevel();
		MonoInstance<TutorialController>.instance.onGunnerStart();
		totalShootCount = 0;
		shootHitCount = 0;
		isShowItemStore = false;
		UIPlaying.instance.hideScreenBlood();
		hasOver = false;
		Debug.LogWarning("start game");
	}
	
	public void continueGame(){
		// Resumes after a save-me: the car is reset, the shock wave fires, the camera is enabled
		// again and 1000 ammo is added. If a career level already counts as over, hasOver is set
		// and victory follows one second later through delaySetGameOver.
		MonoInstance<Car>.instance.reset();
		stateMachine.changeState( GameStatePlaying.getInstance());
		UISwitcher.instance.changeUI( UIPlaying.instance);
		shockWaveEmitter.forceEmit();
		UIPlaying.instance.hideScreenBlood();
		MonoInstance<CameraController>.instance.enabled = true;
		hasOver = false;
		MonoInstance<WeaponController>.instance.addAmmo(1000);
		if(!isEndless && MonoInstance<ZombieLevel>.instance.checkIsOver()) {
			hasOver = true;
			Invoke("delaySetGameOver", 1.0f);
		}
	}
	
	void delaySetGameOver(){
		onGameOver(true);
	}
	
	//重置
	public void reset(){
		// Puts the level back to its start: spawners, factory, car, camera start rotation, presets
		// and aim are reset, and the run counters return to 0. startGame clears the shot counts
		// instead.
		MonoInstance<ZombieLevel>.instance.reset();
		MonoInstance<FactoryController>.instance.reset();
		MonoInstance<ZombieListGetter>.instance.reset();
		MonoInstance<Warning>.instance.reset();
		killed = 0;
		UIPlaying.instance.updateKilled(killed);
		MonoInstance<Car>.instance.reset();
		MonoInstance<CameraController>.instance.setStartRotation(startLookDirection, canLookDirectionCount);
		MonoInstance<PresetObjectController>.instance.reset();
		MonoInstance<Aim>.instance.reset();
		moneyAdd = 0;
		healthBagsAdd = 0;
		handGrenadesAdd = 0;
		landminesAdd = 0;
		saveMeCount = 0;
		endlessStage= 0;
		hasOver = false;
	}

	//命中率
	public float getHitRate(){
		// Returns 0 when there are no shots, otherwise hits over shots; 30 hits from 40 shots give
		// 0.75.
		if (totalShootCount == 0) {
			return 0;
		}
		return (float)shootHitCount/(float)totalShootCount;
	}
	
	//游戏结算
	void onGameOverImp(){
		// Runs 3 seconds after a victory or 1 second after a defeat. A career victory adds the
		// mission bonus to moneyAdd and earns 1 star plus 1 per completed task. At 3 stars, if the
		// mission's free lottery is still unused, remainRotateTableCount rises by one and the
		// lottery is marked used. An endless victory skips all scoring.
		if (isVictory && !isEndless) {
			Platform.flurryEvent_onExitGunner(GameController.getCareerLevel(), true);
			UIGameComplete.instance.currentMission = GameController.getCareerLevel();
			moneyAdd += GameController.missionBonusList[GameController.getCareerLevel()];
			
			AdVedioCallBack.Instance.recentLevelReward = moneyAdd;
			
			MonoInstance<TaskSystem>.instance.onEndGame();
			int starNum = 1 + MonoInstance<TaskSystem>.instance.getCurrentCompleteCount();
			if (starNum == 3 && !GameController.hasCurrentMissionFreeLottery()) {
				GameData.remainRotateTableCount ++;
				GameController.useCurrentMissionFreeLottery();
				UIGameComplete.instance.willShowFreeLottery = true;
			}
			GameController.completeCurrentMission(starNum);
			
			UIGameComplete.instance.setStarCount(starNum);
			UIGameComplete.instance.refreshTasks( MonoInstance<TaskSystem>.instance.getCurrentTaskShortNames(), 
			                                     MonoInstance<TaskSystem>.instance.getCurrentTaskProgressStrs(), 
			                                     MonoInstance<TaskSystem>.instance.getCurrentTaskCompleteFlags());
			UIGameComplete.instance.isShowDistance = false;
			UIGameComplete.instance.refreshResultStat(0, killed, moneyAdd, healthBagsAdd, handGrenadesAdd, landminesAdd);
		}
		
		// Victory moves to the over state and the result UI. Defeat moves to the save-me state and
		// shows a dialog priced by saveMeCount; onButtonClick is the dialog handler, so the
		// save-me state gets the answer.
		if (isVictory) {
			UIGameComplete.instance.hasShowAnim = false;
			stateMachine.changeState(GameStateOver.getInstance());
			UISwitcher.instance.changeUI( UIGameComplete.instance);
		} else {
			stateMachine.changeState(GameStateSaveMe.getInstance());
			UISureDialog.instance.isAddToUIStack = true;
			UISureDialog.instance.showSureDialog(getSaveMePrice() + " Save Me?", onButtonClick, false);
		}
	}
	
	public int getSaveMePrice(){
		return GameController.getSaveMePrice(saveMeCount);
	}
	
	
	public void onGameOver(bool isVictory){
		// hasOver is set at once, so the playing state ignores buttons and pause while the result
		// is pending.
		hasOver = true;
		this.isVictory = isVictory;
		// Defeat shakes the camera, shows blood and hides every playing widget; victory shows the
		// mission bonus for 2.5 seconds.
		if (!isVictory) {
			MonoInstance<CameraController>.instance.carDieShake();
			
			UIPlaying.instance.showScreenBlood();
			foreach(UIWidget w in UIPlaying.instance.allWidgets){
				w.onHide();
			}
			UIPlaying.instance.hideImp();
		} else {
			MonoInstance<InfoHintController>.instance.showTxt( "Mission Complete Bonus\n " + GameController.missionBonusList[GameController.getCareerLevel()], 2.5f);
		}
		
		if (isVictory) {
			Invoke("onGameOverImp", 3);
		}else {
			Invoke("onGameOverImp", 1);
		}
		// Camera control stops right away; continueGame turns it back on.
		MonoInstance<CameraController>.instance.enabled = false;
	}
	
	//掉落
	public void onBonus(Vector3 worldPos, float[] bonusProbabilityList, Vector2[] bonusCountRangeList){
		//出现概率给道具
		worldPos = UnityEngine.Camera.main.WorldToScreenPoint(worldPos);
		// The screen position is scaled to 0..1 on each axis for the hint UI.
		worldPos = new Vector3(worldPos.x/Screen.width, worldPos.y/Screen.height, 0);
		// Both arrays are read at indices 0 to 4, which are the BonusType values, so each needs at
		// least five entries. Each type rolls its own probability, so one call can drop several
		// items.
		for (int i =0 ; i < 5; i ++) {
			if (MathHelper.isProbabilityTrue(bonusProbabilityList[i])) {		//如果掉落的话
				GameObject objBonusHint = MonoInstance<FactoryController>.instance.create(ObjectType.UI_BONUS_HINT, worldPos);//创建掉落的效果
				UIBonusHint uiBonusHint = objBonusHint.GetComponent<UIBonusHint>();
				if (uiBonusHint != null) {
					Vector2 countRange = bonusCountRangeList[i];
					// The count drawn from the range is rounded and raised to at least 1; a range
					// of (0.2, 1.4) that draws 0.4 rounds to 0 and becomes 1.
					float randCount = UnityEngine.Random.Range(countRange.x, countRange.y);	//掉落的数量为给定的个数的范围随机
					int randIntCount = Mathf.RoundToInt(randCount);
					if (randIntCount <= 0) {
						randIntCount = 1;
					}
					uiBonusHint.setAddCount(randIntCount);
					uiBonusHint.setBonusType((BonusType)i);
					float duration = 1;
				
					switch ((BonusType)i){	//根据不同的掉落处理不同的工作
					// Money is credited now. Other items fly to their button and are credited when
					// the returned duration ends.
					case BonusType.MONEY:
						moneyAdd += randIntCount;	//掉落的金钱给予玩家
						uiBonusHint.playAnim();
						break;
					case BonusType.HEALTH_BAG:	//掉落物添加到按钮边上
						duration = uiBonusHint.playAnim(UIPlaying.instance.uiGetter.btHealthBag.transform.position);
						addButtonGetSth((BonusType)i, randIntCount, UIPlaying.instance.uiGetter.btHealthBag, duration);
						break;
					case BonusType.HAND_GRENADE:
						duration = uiBonusHint.playAnim(UIPlaying.instance.uiGetter.btHandGrenade.transform.position);
						addButtonGetSth((BonusType)i, randIntCount, UIPlaying.instance.uiGetter.btHandGrenade, duration);
						break;
					case BonusType.LAND_MINE:
						duration = uiBonusHint.playAnim(UIPlaying.instance.uiGetter.btLandmine.transform.position);
						addButtonGetSth((BonusType)i, randIntCount, UIPlaying.instance.uiGetter.btLandmine, duration);
						break;
					case BonusType.AMMO:	//弹药的掉落有一定的限制？
						// Ammo draws the count again with both ends of the range scaled by this
						// amount. Range (2, 4) with 3 gives 6 to 12, and the result is again at
						// least 1.
						int greatWeaponPropertyAmounts = MonoInstance<WeaponController>.instance.getGreatWeaponPropertyAmounts();
						randCount = UnityEngine.Random.Range(countRange.x * greatWeaponPropertyAmounts, countRange.y * greatWeaponPropertyAmounts );
						randIntCount = Mathf.RoundToInt(randCount);
						if (randIntCount <= 0) {
							randIntCount = 1;
						}
						duration = uiBonusHint.playAnim(UIPlaying.instance.uiGetter.btRocket.transform.position);
						addButtonGetSth((BonusType)i, randIntCount, UIPlaying.instance.uiGetter.btRocket, duration);
						break;
					}
				}
			}
		}
	}
	//给按钮添加需要计算的掉落物？增加一些数值？
	void addButtonGetSth(BonusType type, int count, MyButton bt, float time){
		// Appends one pending drop. The four lists share indexes and must grow together.
		bonusTypeList.Add(type);
		bonusAddCountList.Add(count);
		btList.Add(bt);
		remainTimeList.Add(time);
	}
	
	//计算掉落的数值？
	void onButtonGetSth(BonusType type, int count, MyButton bt){
		// Items go to the *Add counters and the HUD shows stock plus those counters. Ammo goes
		// straight to the weapon controller. Money is not handled here because onBonus credits it
		// directly.
		switch(type){
		case BonusType.HEALTH_BAG:
			healthBagsAdd += count;
			UIPlaying.instance.refreshHealthBagNum(GameData.healthBags + healthBagsAdd);
			break;
		case BonusType.HAND_GRENADE:
			handGrenadesAdd += count;
			UIPlaying.instance.refreshHandGrenadeNum(GameData.handGrenades + handGrenadesAdd);
			break;
		case BonusType.LAND_MINE:
			landminesAdd += count;
			UIPlaying.instance.refreshLandmineNum(GameData.landmines + landminesAdd);
			break;
		case BonusType.AMMO:
			MonoInstance<WeaponController>.instance.addAmmo(count);
			break;
		}
		// A null button skips only the button animation and the sound.
		if (bt != null) {
			bt.animation.Play("button_get_sth");
			MonoInstance<AudioController>.instance.play(AudioType.GET_ITEM);
		}
	}
	
	//统计射击数？
	public void onShoot(bool isHit){
		totalShootCount ++;
		if (isHit) {
			shootHitCount ++;
		}
	}
	
	//僵尸死亡处理
	void onZombieDie(Zombie zombie){
		// Self-exploding zombies do not count as kills.
		if (!zombie.isSelfExplode) {
			killed ++;
			UIPlaying.instance.updateKilled(killed);
		}
	}
	
	//暂停游戏
	public void pauseGame(){
		// Time.timeScale is global, so this stops time-based updates across the scene until
		// resumeGame.
		Time.timeScale = 0;
		isPauseGame = true;
	}
	
	public void resumeGame(){
		Time.timeScale = 1;
		isPauseGame = false;
	}
	
	//购买金钱?
	public void onBuyMoney(int _money){
		// Saves after each purchase and refreshes the money shown on both the store and the item
		// store dialog.
		GameData.money += _money;
		GameData.saveAllData();
		UIStore.instance.refreshMoney (GameData.money);
		UIItemStoreDialog.instance.refreshMoney (GameData.money);
		MonoInstance<AudioController>.instance.play(AudioType.GET_MONEY);
	}
	
	void OnApplicationFocus(bool focus){
		// Focus is not checked, so both losing and regaining focus reach the state's home-press
		// handler; during play this opens pause.
		if (GameController.isHomePressPauseGame && stateMachine != null && !isLockBackButton) {
			stateMachine.handleHomePress();
		}
	}
	
	void onResultAnimStart(){
		if (GameController.isLog) {
			Debug.Log("onResultAnimStart");
		}
		// Blocks input on every widget until onResultAnimEnd.
		hasResultAnimOver = false;
		UIWidget.isAllIgnoreInput = true;
	}
	
	void onResultAnimEnd(){
		if (GameController.isLog) {
			Debug.Log("onResultAnimEnd");
		}
		UIWidget.isAllIgnoreInput = false;
		hasResultAnimOver = true;
		MonoInstance<TutorialController>.instance.onGameComplete();
		UIGameComplete.instance.showUnlockHint(GameController.endGameUnlockHint);
	}
	
	public void startNewStage() {
		// Plays the black fade, then after 1 second swaps the presets while the screen is dark.
		imgEndlessBlack.animation.Play();
		Invoke("delayClearPreset", 1f);
	}
	void delayClearPreset(){
		MonoInstance<PresetObjectController>.instance.clearAll();
		MonoInstance<PresetObjectController>.instance.createPresets(null);
		MonoInstance<InfoHintController>.instance.showStageStart();
		// A stage is night when its flag, taken at endlessStage modulo the list length, equals 2;
		// with 3 flags, stage 4 reads index 1. Outside endless mode the list is null and the night
		// state is left alone.
		if (endlessNightModeFlagList != null && endlessNightModeFlagList.Length > 0) {
			if(endlessNightModeFlagList[endlessStage%endlessNightModeFlagList.Length] == 2){
				NightMode.instance.setNightState(NightMode.State.NIGHT);
				isNightMode = true;
			}else{
				NightMode.instance.setNightState(NightMode.State.DAY);
				isNightMode = false;
			}
		}
	}
}
