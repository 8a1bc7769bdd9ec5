/*
 * Runs one highway session: it holds the state machine that every UI button and the back key are
 * routed into, moves between the prepare, playing, save-me and result states, and tallies what the
 * player gains during a run. Awake wires the button events and chooses endless or career mode and
 * day or night, and Start builds the state machine, the prepare screen and the task list. During
 * play, onBonus rolls drops for a killed target and either credits them at once or queues them
 * with a delay that matches their fly-to-button animation, and Update pays queued ones out in
 * order. onGameOver waits two seconds, then shows the results or offers a save-me.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class H_GameStateController : MonoInstance<H_GameStateController>
{
    /// <summary>
    /// Can be set in the Inspector, and Awake also turns it on when the game mode is ENDLESS_H;
    /// nothing in this class turns it back off.
    /// </summary>
    public bool isEndless = false;
    /// <summary>
    /// onNewStage uses endlessStage modulo the flag count to pick day or night, and reset puts it
    /// back to 0.
    /// </summary>
    public int endlessStage = 0;

    /// <summary>
    /// These four fields hold what the current run has gained. onBonus, onButtonGetSth and
    /// gameoverImp add to them, reset sets all four to 0, and continueGame leaves them as they are.
    /// </summary>
    public int moneyAdd = 0;
    public int healthBagsAdd = 0;
    public int handGrenadeAdd = 0;
    public int landmineAdd = 0;

    /// <summary>
    /// Awake gives every UI in this array the controller's down, up and click handlers, so their
    /// buttons reach the state machine.
    /// </summary>
    public UIBase[] uiList;
    public StateMachine<H_GameStateController> stateMachine;
    /// <summary>
    /// onGameOver sets this, and gameoverImp reads it two seconds later to choose between the
    /// result screen and the save-me offer.
    /// </summary>
    public bool hasPassedThisLevel = false;

    public bool isPauseGame = false;
    public bool isPauseGameProgress = false;

    public bool isLockBackButton = false;

    public bool isShowItemStore = false;

    /// <summary>
    /// These are four parallel queues for bonuses still flying to their button. The same index in
    /// each list is one pending bonus, so entries must always be added and removed together.
    /// </summary>
    List<float> remainTimeList = new List<float>();
    List<MyButton> btList = new List<MyButton>();
    List<int> bonusAddCountList = new List<int>();
    List<BonusType> bonusTypeList = new List<BonusType>();

    public GameObject ojFog;

    /// <summary>
    /// These are kept in fields so that every UI in Awake is handed the same delegate instances.
    /// </summary>
    MyButton.ButtonEvent onBtClick, onBtDown, onBtUp;

    public bool hasResultAnimOver = false;

    /// <summary>
    /// buySpeedUpCount drives getSpeedUpPrice and saveMeCount drives getSaveMePrice, and reset sets
    /// both to 0.
    /// </summary>
    public int buySpeedUpCount = 0;
    public int saveMeCount = 0;

    /// <summary>
    /// Screen areas, given as fractions of width and height, where a touch is not treated as a
    /// double tap. Start converts them to pixels once.
    /// </summary>
    Rect[] notDoubleTapRects = new Rect[]
    {
        new Rect(0.65f,0.7f,0.2f,0.2f),
        new Rect(0.05f,0.7f,0.2f,0.2f),
    };

    public AnimationCurve curveCarRaiseAccelerate2Angle;
    public AnimationCurve curveCarRaiseSpeed2Power;
    public AnimationCurve curveCarRaiseXOffset;
    public AnimationCurve curveCarSteerFactor;
    public MyCurve mCurveCarSteerFactor;

    void Awake()
    {
        base.Awake();

        mCurveCarSteerFactor = new MyCurve(curveCarSteerFactor, 100, true);

        onBtClick = onButtonClick;
        onBtDown = onButtonDown;
        onBtUp = onButtonUp;
        foreach (UIBase ui in uiList)
        {
            ui.registerExternalButtonEvent(onBtClick, onBtDown, onBtUp);
        }

        // Endless mode comes either from the Inspector flag or from the global game mode.
        if (!isEndless && GameController.gameMode == GameMode.ENDLESS_H)
        {
            isEndless = true;
        }

        if (isEndless)
        {
            DataParser.parseEndless_Highway();
            // onNewStage reads this same flag list again for each stage. Night mode starts on when
            // the first entry is 2.
            endlessNightModeFlagList = MathHelper.getRandomNoRepeatNums(3);
            if (endlessNightModeFlagList[0] == 2)
                isNightMode = true;
            else
                isNightMode = false;
        }
        else
        {
            // Career levels take night mode from the per-mission list, indexed by the current
            // career level.
            isNightMode = GameController.missionNightModeList[GameController.getCareerLevel()];
        }

        GameData.hasFirstEnterGame = true;
        hasOver = false;

        // Loads the zombie data before any zombie property is requested. H_Data does this only
        // once per process.
        H_Data.initZombie();

        if (isEndless)
        {
            Platform.flurryEvent_onEnterHighwayEndless();
        }
        else
        {
            Platform.flurryEvent_onEnterHighway(GameController.getCareerLevel());
        }
    }

    void Start()
    {
        // The state machine is created here and not in Awake, so button and back-key handling rely
        // on Start having run.
        stateMachine = new StateMachine<H_GameStateController>(this);
        stateMachine.initState(H_GameStatePrepare.getInstance());

        MonoInstance<UISwitcher>.instance.initUI(UIPrepare.instance);

        MonoInstance<TutorialController>.instance.onHighwayEnter();

        // From here on, money bought through GameController is credited by onBuyMoney below.
        GameController.onBuyMoney = onBuyMoney;

        H_UIPlaying.instance.refreshHealthBagNum(GameData.healthBags);

        if (!isEndless)
        {
            H_LevelData levelData = MonoInstance<H_SectionController>.instance.levelData;

            MonoInstance<H_TaskSystem>.instance.init(levelData.levelTaskIndexList, levelData.levelTaskConditionList);

            // In a tutorial build where the welcome tutorial isn't done yet, the prepare screen
            // hides the task list.
            if (GameController.isAddTutorial && !MonoInstance<TutorialController>.instance.isTutorialCompleted(TutorialType.H_WELCOM))
            {
                UIPrepare.instance.enableTasksView(false);
            }
            else
            {
                UIPrepare.instance.enableTasksView(true);
            }

            UIPrepare.instance.refreshTasks(MonoInstance<H_TaskSystem>.instance.getCurrentTaskLongNames(),
                MonoInstance<H_TaskSystem>.instance.getCurrentTaskConditons());
        }
        else
        {
            UIPrepare.instance.enableTasksView(false);
        }

        UIGameComplete.instance.onResultAnimStart = onResultAnimStart;
        UIGameComplete.instance.onResultAnimEnd = onResultAnimEnd;

        MonoInstance<AudioController>.instance.play(AudioType.HIGH_WAY);

        // Converts each fraction rect to pixels. For example, at 1280x720 the first rect (0.65,
        // 0.7, 0.2, 0.2) becomes x 832, y 504, 256 wide and 144 high. Running this a second time
        // would scale the rects again, so it belongs only in Start.
        for (int i = 0; i < notDoubleTapRects.Length; i++)
        {
            notDoubleTapRects[i] = new Rect(notDoubleTapRects[i].x * Screen.width, notDoubleTapRects[i].y * Screen.height,
                notDoubleTapRects[i].width * Screen.width, notDoubleTapRects[i].height * Screen.height);
        }

        // Night hides the fog texture and day shows it. enableFog later uses this texture state to
        // choose which animation to play.
        if (MonoInstance<NightMode>.instance != null)
        {
            if (isNightMode)
            {
                MonoInstance<NightMode>.instance.setNightState(NightMode.State.NIGHT);
                ojFog.guiTexture.enabled = false;
            }
            else
            {
                MonoInstance<NightMode>.instance.setNightState(NightMode.State.DAY);
                ojFog.guiTexture.enabled = true;
            }
        }
    }

    void Update()
    {
        // Escape first closes the platform's full-screen small view and skips the rest of the
        // frame, including the state update.
        if (Input.GetKeyDown(KeyCode.Escape) && Platform.isFullScreenSmallShowing())
        {
            Platform.hideFullScreenSmall();
            return;
        }
        else if (!isLockBackButton && Input.GetKeyDown(KeyCode.Escape) && !MonoInstance<UISwitcher>.instance.isUIChanging &&
            stateMachine.handleBackPress())
        {
            // Back is handled only when it isn't locked, no UI switch is running, and the current
            // state returns true from handleBackPress.
            MonoInstance<UISwitcher>.instance.backToLastUI();
        }

        stateMachine.update(Time.deltaTime);

        // The timers run on Time.deltaTime, so pauseGame's timeScale of 0 freezes pending bonuses
        // as well.
        for (int i = 0; i < remainTimeList.Count; i++)
        {
            remainTimeList[i] -= Time.deltaTime;
        }

        // Pays out only from the head of the queue. When the first entry has expired, it is
        // applied and removed from all four lists, and i is set to -1 so the scan restarts at 0.
        // The first head that hasn't expired stops the loop. Entries therefore fire in the order
        // they were queued, and one with a shorter delay waits behind an earlier, longer one.
        for (int i = 0; i < remainTimeList.Count; i++)
        {
            if (remainTimeList[i] < 0)
            {
                onButtonGetSth(bonusTypeList[0], bonusAddCountList[0], btList[0]);
                remainTimeList.RemoveAt(0);
                bonusTypeList.RemoveAt(0);
                btList.RemoveAt(0);
                bonusAddCountList.RemoveAt(0);

                i = -1;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// These three handlers pass raw button events on to whichever state is current.
    /// </summary>
    void onButtonDown(MyButton bt)
    {
        stateMachine.handleButtonDown(bt);
    }
    void onButtonUp(MyButton bt)
    {
        stateMachine.handleButtonUp(bt);
    }
    void onButtonClick(MyButton bt)
    {
        stateMachine.handleButtonClick(bt);
    }

    /// <summary>
    /// The order matters: tasks start counting, the Playing state and its UI take over, and then
    /// the car, the camera feature and the launch sound start.
    /// </summary>
    public void startGame()
    {
        MonoInstance<H_TaskSystem>.instance.onStartGame();
        stateMachine.changeState(H_GameStatePlaying.getInstance());
        MonoInstance<UISwitcher>.instance.changeUI(H_UIPlaying.instance);
        MonoInstance<TutorialController>.instance.onHighwayStart();

        MonoInstance<H_Car>.instance.startDrive();
        MonoInstance<H_CameraController>.instance.showFeature();

        MonoInstance<AudioController>.instance.play(AudioType.CAR_LAUNCH);

        hasOver = false;
    }
    /// <summary>
    /// Resumes the same run after a save-me. Camera, car and gun are reset, the creator counts are
    /// zeroed, and roadblocks and zombies near the car are cleared. Run gains, the taximeter and
    /// queued bonuses are not reset here.
    /// </summary>
    public void continueGame()
    {
        MonoInstance<H_CameraController>.instance.backToOrigin();
        MonoInstance<H_Car>.instance.reset();

        stateMachine.changeState(H_GameStatePlaying.getInstance());
        MonoInstance<UISwitcher>.instance.changeUI(H_UIPlaying.instance);

        // The car stays disabled after the switch to Playing. In this class, only resumeGame
        // enables it again.
        MonoInstance<H_Car>.instance.enabled = false;

        MonoInstance<H_ZombieCreator>.instance.leftCreatedCount = 0;
        MonoInstance<H_ZombieCreator>.instance.rihgtCreatedCount = 0;

        MonoInstance<H_Gun>.instance.reset();

        MonoInstance<H_RoadBlockCreator>.instance.clearNearCarBlock();
        MonoInstance<H_ZombieCreator>.instance.clearNearCarZombie();

        MonoInstance<H_Collector>.instance.enabled = true;

        hasOver = false;
    }
    /// <summary>
    /// Restarts a run fully. Every highway subsystem, the section controller and the camera are
    /// reset, and all run gains, purchase counts, the endless stage and the bonus queue are
    /// cleared.
    /// </summary>
    public void reset()
    {
        MonoInstance<H_ZombieCreator>.instance.reset();
        MonoInstance<H_RoadBlockCreator>.instance.reset();
        MonoInstance<H_Car>.instance.reset();
        MonoInstance<H_Gun>.instance.reset();
        MonoInstance<H_Taximeter>.instance.reset();
        MonoInstance<H_Collector>.instance.reset();

        H_UIPlaying.instance.stopFlashProgress();

        MonoInstance<H_SectionController>.instance.reset();

        // Stops any running camera animation and puts the camera back at its parent's origin.
        Camera.main.animation.Stop();
        Camera.main.transform.localPosition = Vector3.zero;

        handGrenadeAdd = 0;
        landmineAdd = 0;
        moneyAdd = 0;
        healthBagsAdd = 0;

        buySpeedUpCount = 0;
        saveMeCount = 0;
        endlessStage = 0;

        remainTimeList.Clear();
        btList.Clear();
        bonusAddCountList.Clear();
        bonusTypeList.Clear();

        hasOver = false;
    }

    public bool hasOver = false;
    /// <summary>
    /// Marks the run as over at once, then shows the results two seconds later through Invoke.
    /// Invoke finds the method by its name, so renaming gameoverImp breaks it. It also counts
    /// scaled time, so a timeScale of 0 holds it back.
    /// </summary>
    public void onGameOver(bool hasPassed)
    {
        hasOver = true;
        hasPassedThisLevel = hasPassed;
        Invoke("gameoverImp", 2f);

        if (hasPassed)
        {
            // Any pass shows the bonus text, using the bonus amount for the current career level.
            MonoInstance<InfoHintController>.instance.showTxt("Mission Complete Bonus\n" + GameController.missionBonusList[GameController.getCareerLevel()], 1.5f);
        }
    }
    /// <summary>
    /// A career pass builds the full result screen first. Every pass then moves to the Over state
    /// and the complete UI, while a fail moves to SaveMe with a priced confirm dialog.
    /// </summary>
    void gameoverImp()
    {
        if (hasPassedThisLevel && !isEndless)
        {
            Platform.flurryEvent_onExitHighway(GameController.getCareerLevel(), true);

            UIGameComplete.instance.currentMission = GameController.getCareerLevel();

            // The mission bonus is added to the run's money here, after onGameOver has shown it as
            // a hint.
            moneyAdd += GameController.missionBonusList[GameController.getCareerLevel()];

            MonoInstance<H_TaskSystem>.instance.onEndGame();

            // Passing gives one star, and each completed task adds one more; for example, two
            // tasks done gives 3. Only at 3 stars, and only if this mission's free lottery is
            // unused, is one rotate-table spin granted. It is then marked as used, so replays
            // don't grant it again.
            int starCount = 1 + MonoInstance<H_TaskSystem>.instance.getCurrentCompleteCount();
            if (starCount == 3 && !GameController.hasCurrentMissionFreeLottery())
            {
                GameData.remainRotateTableCount += 1;

                GameController.useCurrentMissionFreeLottery();

                UIGameComplete.instance.willShowFreeLottery = true;
            }

            GameController.completeCurrentMission(starCount);

            UIGameComplete.instance.setStarCount(starCount);

            UIGameComplete.instance.refreshTasks(
                MonoInstance<H_TaskSystem>.instance.getCurrentTaskShortNames(),
                MonoInstance<H_TaskSystem>.instance.getCurrentTaskProgressStrs(),
                MonoInstance<H_TaskSystem>.instance.getCurrentTaskCompleteFlags());

            UIGameComplete.instance.refreshResultStat((int)MonoInstance<H_Taximeter>.instance.distance,
                MonoInstance<H_Collector>.instance.totalKilledZombieCount, moneyAdd, healthBagsAdd, handGrenadeAdd, landmineAdd);
        }

        if (hasPassedThisLevel)
        {
            stateMachine.changeState(H_GameStateOver.getInstance());
            MonoInstance<UISwitcher>.instance.changeUI(UIGameComplete.instance);
        }
        else
        {
            stateMachine.changeState(H_GameStateSaveMe.getInstance());

            UISureDialog.instance.isAddToUIStack = true;
            // The dialog's buttons report back through onButtonClick, so the SaveMe state handles
            // the player's answer.
            UISureDialog.instance.showSureDialog(getSaveMePrice() + " Save Me?", onButtonClick, false);
        }
    }

    /// <summary>
    /// GameController works out the price from saveMeCount; this class only resets that count.
    /// </summary>
    public int getSaveMePrice()
    {
        return GameController.getSaveMePrice(saveMeCount);
    }

    public int getSpeedUpPrice()
    {
        // The price rises by 1500 per purchase from a base of 500. For example, buySpeedUpCount 2
        // gives 1500 * 2 + 500 = 3500.
        return 1500 * buySpeedUpCount + 500;
    }

    public void showSpeedUpPurcaseSure()
    {
        UISureDialog.instance.isAddToUIStack = true;
        // As with the save-me dialog, the answer comes back through onButtonClick to the current
        // state.
        UISureDialog.instance.showSureDialog(getSpeedUpPrice() + " Fill Up?", onButtonClick, true);
    }

    /// <summary>
    /// Rolls each bonus type once for a killed target. Index i of both arrays is BonusType i, so
    /// their order must match the enum. Money, grenades and landmines are credited at once, while
    /// health bags, ammo and speed-up are queued and applied when their hint reaches its target.
    /// </summary>
    public void onBonus(Vector3 worldPos, float[] bonusProbabilityList, Vector2[] bonusCountRangeList)
    {
        // Converts the world position to screen pixels, then divides by the screen size. The
        // screen center, for example, becomes (0.5, 0.5).
        worldPos = Camera.main.WorldToScreenPoint(worldPos);
        worldPos = new Vector3(worldPos.x / Screen.width, worldPos.y / Screen.height, 0);

        // Counts the popups already placed, so that grenade and landmine hints can be spread 0.05
        // to the right for each one.
        int bonusPopupV = 0;
        for (int i = 0; i < bonusProbabilityList.Length; i++)
        {
            if (MathHelper.isProbabilityTrue(bonusProbabilityList[i]))
            {
                GameObject oj = MonoInstance<FactoryController>.instance.create(ObjectType.UI_BONUS_HINT, worldPos);
                UIBonusHint ui = oj.GetComponent<UIBonusHint>();
                if (ui != null)
                {
                    Vector2 range = bonusCountRangeList[i];
                    // The float version of Random.Range can return either end, so a (2,5) range
                    // rounds to a value from 2 to 5.
                    float count = UnityEngine.Random.Range(range.x, range.y);
                    int intCount = Mathf.RoundToInt(count);

                    ui.setAddCount(intCount);
                    ui.setBonusType((BonusType)i);

                    float ti = 1;
                    switch ((BonusType)i)
                    {
                        case BonusType.MONEY:
                            moneyAdd += intCount;
                            ui.playAnim();
                            bonusPopupV++;
                            break;

                        case BonusType.HEALTH_BAG:
                            // playAnim with a target returns the flight time. That time becomes
                            // the queue delay, so the count is credited when the hint arrives.
                            ti = ui.playAnim(H_UIPlaying.instance.uiGetter.btHealthAdd.getCenterPos());
                            addButtonGetSth((BonusType)i, intCount, H_UIPlaying.instance.uiGetter.btHealthAdd, ti);
                            break;

                        case BonusType.HAND_GRENADE:
                            handGrenadeAdd += intCount;
                            ui.playAnim();
                            // A grenade hint that follows earlier popups moves right by 0.05 for
                            // each of them; after one money popup, for example, it shifts 0.05.
                            if (bonusPopupV != 0)
                            {
                                oj.transform.position += Vector3.right * bonusPopupV * 0.05f;
                            }
                            bonusPopupV++;
                            break;

                        case BonusType.LAND_MINE:
                            // Landmine hints shift in the same way but don't count as a popup
                            // themselves.
                            if (bonusPopupV != 0)
                            {
                                oj.transform.position += Vector3.right * bonusPopupV * 0.05f;
                            }
                            // landmine ++
                            landmineAdd += intCount;
                            ui.playAnim();
                            break;

                        case BonusType.AMMO:
                            // Ammo uses the unrounded count as a fraction: 0.35 gives 35 percent.
                            // The clamp keeps the result between 1 and 100, so a count of 3.2
                            // gives 100.
                            int percent = (int)(count * 100);

                            percent = Mathf.Clamp(percent, 1, 100);

                            ui.setAddPercent(percent);

                            ti = ui.playAnim(H_UIPlaying.instance.uiGetter.imgCollectProgress.transform.position);

                            // No button is passed, so no button animation plays when the ammo is
                            // applied.
                            addButtonGetSth((BonusType)i, percent, null, ti);
                            break;

                        case BonusType.SPEED_UP:
                            ti = ui.playAnim(H_UIPlaying.instance.uiGetter.btSpeedUp.getCenterPos());

                            addButtonGetSth((BonusType)i, intCount, H_UIPlaying.instance.uiGetter.btSpeedUp, ti);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends one pending bonus to all four parallel lists at once, and Update applies it when its
    /// time runs out.
    /// </summary>
    void addButtonGetSth(BonusType type, int count, MyButton bt, float time)
    {
        bonusTypeList.Add(type);
        bonusAddCountList.Add(count);
        btList.Add(bt);
        remainTimeList.Add(time);
    }
    /// <summary>
    /// Applies a queued bonus. Health bags add to the run tally and refresh the shown total of
    /// saved plus gained bags, ammo adds count / 100 as progress, and speed-up goes to the car.
    /// Other types change nothing here.
    /// </summary>
    void onButtonGetSth(BonusType type, int count, MyButton bt)
    {
        switch (type)
        {
            case BonusType.HEALTH_BAG:
                healthBagsAdd += count;
                H_UIPlaying.instance.refreshHealthBagNum(GameData.healthBags + healthBagsAdd);
                break;

            case BonusType.AMMO:
                MonoInstance<H_Collector>.instance.addAmmoProgress(count / 100f);
                break;
            case BonusType.SPEED_UP:
                MonoInstance<H_Car>.instance.addSpeedUp(count);
                break;
        }

        if (bt != null)
        {
            bt.animation.Play("button_get_sth");
        }
    }

    /// <summary>
    /// Stops scaled time and the car. Update and the state machine keep running, but they see a
    /// deltaTime of 0.
    /// </summary>
    public void pauseGame()
    {
        Time.timeScale = 0;
        MonoInstance<H_Car>.instance.enabled = false;
        isPauseGame = true;
    }

    public void resumeGame()
    {
        Time.timeScale = 1;
        MonoInstance<H_Car>.instance.enabled = true;
        isPauseGame = false;
    }

    /// <summary>
    /// Credits bought money to the saved data straight away, saves it, and refreshes both store
    /// views.
    /// </summary>
    public void onBuyMoney(int _money)
    {
        GameData.money += _money;
        GameData.saveAllData();

        UIStore.instance.refreshMoney(GameData.money);

        UIItemStoreDialog.instance.refreshMoney(GameData.money);

        MonoInstance<AudioController>.instance.play(AudioType.GET_MONEY);
    }

    /// <summary>
    /// Hidden in the Inspector because Awake decides it. onNewStage keeps it matched to the lerps
    /// it starts.
    /// </summary>
    [HideInInspector]
    public bool isNightMode = false;

    /// <summary>
    /// Filled only in endless mode, and onNewStage does nothing while it is null.
    /// </summary>
    int[] endlessNightModeFlagList;

    /// <summary>
    /// Plays the show or hide animation only when the fog texture is in the opposite state, so
    /// repeated calls don't restart it.
    /// </summary>
    public void enableFog(bool isEnable)
    {
        if (isEnable)
        {
            if (!ojFog.guiTexture.enabled)
            {
                ojFog.animation.Play("ui_fog_show");
            }
        }
        else
        {
            if (ojFog.guiTexture.enabled)
            {
                ojFog.animation.Play("ui_fog_hide");
            }
        }
    }

    /// <summary>
    /// Unity calls this both on gaining and on losing focus. The focus value isn't checked, so both
    /// reach handleHomePress when home-press pause is on and back isn't locked.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (stateMachine != null && GameController.isHomePressPauseGame && !isLockBackButton)
        {
            stateMachine.handleHomePress();
        }
    }

    /// <summary>
    /// Blocks input on every UI widget while the result animation plays, and onResultAnimEnd lifts
    /// the block.
    /// </summary>
    void onResultAnimStart()
    {
        if (GameController.isLog)
        {
            Debug.Log("onResultAnimStart");
        }
        hasResultAnimOver = false;
        UIWidget.isAllIgnoreInput = true;
    }
    void onResultAnimEnd()
    {
        if (GameController.isLog)
        {
            Debug.Log("onResultAnimEnd");
        }
        UIWidget.isAllIgnoreInput = false;
        hasResultAnimOver = true;

        MonoInstance<TutorialController>.instance.onGameComplete();

        UIGameComplete.instance.showUnlockHint(GameController.endGameUnlockHint);
    }

    /// <summary>
    /// Returns whether a touch counts for double tap. Without button control every touch counts;
    /// otherwise touches inside either rect are excluded. touchPos must be in pixels to match the
    /// rects after Start.
    /// </summary>
    public bool isInDoubleTapRect(Vector2 touchPos)
    {
        if (!GameData.isHighwayButtonCtrl)
            return true;

        for (int i = 0; i < notDoubleTapRects.Length; i++)
        {
            if (MathHelper.isInRect(notDoubleTapRects[i], touchPos))
            {
                return false;
            }
        }
        return true;
    }

    //-------------------------------------------------
    public void onNewStage()
    {
        // In endless runs, the flag for the stage is found by wrapping; with 3 flags, stage 4 uses
        // index 1. A lerp and a fog change start only when the mode actually changes.
        if (endlessNightModeFlagList != null && endlessNightModeFlagList.Length > 0)
        {
            if (endlessNightModeFlagList[endlessStage % endlessNightModeFlagList.Length] == 2)
            {
                if (!isNightMode)
                {
                    MonoInstance<NightMode>.instance.startLerpDay2Night();
                    enableFog(false);
                }
                isNightMode = true;
            }
            else
            {
                if (isNightMode)
                {
                    MonoInstance<NightMode>.instance.startLerpNight2Day();
                    enableFog(true);
                }
                isNightMode = false;
            }
        }
    }
}
