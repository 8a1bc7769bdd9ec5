/*
 * Runs a chain of one-at-a-time guided hints for the game's play modes, menus, lottery and carport
 * screens. Game scripts call the public on* hooks; each hook asks canStartNewTutorial whether a
 * given type may run, sets where the finger should point, and starts it. Starting loads that
 * type's data, sets up its buttons, description panel, highlight and finger animations, blocks
 * other input and may pause the game. Update then moves the tutorial through SHOW, ING and HIDE;
 * in ING the required player action is detected and endCurrentTutoial begins hiding. After the
 * hide time, onInternalTutorialEnd undoes the setup, marks the type complete in GameData and may
 * start the data's next tutorial. Only one tutorial runs at a time, and its state lives in
 * currentTutorialType, currentTutotialData, highLightSceenPos and the current buttons.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Derives from MonoInstance of itself, the same base this file uses to reach the other controllers
/// through MonoInstance&lt;T&gt;.instance.
/// </summary>
public class TutorialController : MonoInstance<TutorialController> {

    /// <summary>
    /// Upper bound on tutorial type values. isTutorialCompleted treats any type outside 0 to 44 as
    /// already completed, so GameData.tutorialCompleteList is only read inside that range.
    /// </summary>
    public const int TUTURIAL_AMOUNTS = 45;

    /// <summary>
    /// Phases of one tutorial. NULL is idle, SHOW waits for the data's showTime, ING waits for the
    /// player's action, and HIDE waits for hideTime before the end handling runs.
    /// </summary>
    public enum TutorialState {
        NULL,
        TUTORIAL_SHOW,
        TUTORIAL_ING,
        TUTORIAL_HIDE,        
    };
    /// <summary>
    /// Update does nothing while this is NULL, and canStartNewTutorial refuses every type unless it
    /// is NULL.
    /// </summary>
    public TutorialState tutorialState = TutorialState.NULL;   
   
    /// <summary>
    /// NULL_STAR means no tutorial. canStartNewTutorial writes the candidate type here as a side
    /// effect, and startNewTutroial then starts whatever type is held here.
    /// </summary>
    public TutorialType currentTutorialType = TutorialType.NULL_STAR;
    /// <summary>
    /// Data for the running tutorial. Update, endCurrentTutoial and the highlight methods read it
    /// whenever the state is not NULL. It is set to null only when a chain finishes with no next
    /// tutorial.
    /// </summary>
    public TutorialData currentTutotialData = null;

    string animNameImgHighlight = "tutorial_img_highlight";

    /// <summary>
    /// Indexed in the same order as ojFingerList. A directional highlight uses index highlightType
    /// minus 3, and H_HINT_FIRE uses index 3 directly.
    /// </summary>
    string[] animFingerPointAnimList = { "tutorial_finger_up", "tutorial_finger_down", "tutorial_finger_left", "tutorial_finger_right" };
    string animNameFingerClick = "tutorial_click";
    string animNameFingerClick2 = "tutorial_click_left";    
    string animNameFingerFlick = "tutorial_flick_leftright";
    string animNameFinger_setLandmine = "tutorial_set_landmine";
    string animNameFinger_setHandgrenade = "tutorial_set_handgrenade";
    string animNameFinger_lotteryFlick = "tutorial_lottery_flick";

    string animNameDescribeShow = "tutorial_describle_show";
    string animNameDescribeHide = "tutorial_describle_hide";

    string animNameDescribeShow2 = "tutorial_describle_show2";
    string animNameDescribeHide2 = "tutorial_describle_hide2";

    string animNameFingerDoubleTap = "tutorial_double_click";

    /// <summary>
    /// Added to the highlight image's Animation under animNameImgHighlight each time a tutorial
    /// with a highlight image starts.
    /// </summary>
    public AnimationClip animClipImgHightlight = null;
    public AnimationClip animClipBtHighLight = null;
    
    /// <summary>
    /// Image that flashes during the tutorial and is tinted gray when the tutorial ends.
    /// </summary>
    public GUITexture currentHighlightImg = null;
    /// <summary>
    /// Buttons the player must press. They stay accepting input while the rest of the UI is
    /// blocked, and they are cleared in onInternalTutorialEnd.
    /// </summary>
    public MyButton currentBt = null;
    public MyButton currentBt2 = null;
    /// <summary>
    /// Press flags for the two buttons. Both are reset at every start, so with two buttons each one
    /// must be pressed during the current tutorial.
    /// </summary>
    bool isBtClicked = false;
    bool isBt2Clicked = false;
    public UIBase currentUI = null;

    /// <summary>
    /// Single finger sprite used for button presses, double taps, flicks, the landmine and grenade
    /// gestures and the lottery slide. ojNormalFinger2 marks the second button.
    /// </summary>
    public GameObject ojNormalFinger = null;
    public GameObject ojNormalFinger2 = null;
    /// <summary>
    /// Parent that is moved to the highlight position before one of the directional fingers in
    /// ojFingerList is shown.
    /// </summary>
    public Transform fingerPosHolder = null;
    public GameObject[] ojFingerList = null;
    public GameObject ojSelectCtrl = null;
    /// <summary>
    /// Prompt that is shown once a TAP_SCEEN tutorial reaches ING and hidden by endCurrentTutoial.
    /// </summary>
    public GameObject txtTouchToContinue = null;
    public GameObject ojRubZombieHint = null;

    /// <summary>
    /// Selects the alternate describe show and hide animations. GAME_COMPLETE and
    /// GET_THREE_STARS_LOTTERY set it on enter and clear it on end.
    /// </summary>
    bool isDestribeBackMoreBlack = false;

    public GameObject ojDescribe = null;
    public GUIText txtDescribe = null;
    public GUITexture imgDescribeBack = null;
    /// <summary>
    /// While true, Update measures elapsed time from realtimeSinceStartup and playAnim and stopAnim
    /// go through PlayAnimationWhenPause. pauseGame sets it, and H_HINT_FIRE also sets it directly.
    /// </summary>
    public bool isPauseGame = false;
    /// <summary>
    /// True when the current data has a description longer than two characters, so the describe
    /// panel is shown and later hidden.
    /// </summary>
    bool isShowDescribe = false;

    /// <summary>
    /// Set from the finished tutorial's data. While it is not NULL_STAR, canStartNewTutorial admits
    /// only this type, which keeps chains in order. It changes only when another tutorial ends.
    /// </summary>
    TutorialType nextTutorial = TutorialType.NULL_STAR;

    /// <summary>
    /// Reset to zero by setState. It counts phase time in SHOW and HIDE, flick hold time, or
    /// waiting time, depending on the state.
    /// </summary>
    float timeFlag = 0;
    /// <summary>
    /// Realtime stamp of the last paused Update, first set by pauseGame.
    /// </summary>
    float lastRealTime = 0;

    public TutorialType forceStartTutorial = TutorialType.NULL_STAR;

    /// <summary>
    /// Double-tap detection: the number of taps so far and the realtime of the previous tap.
    /// </summary>
    int countTouch;
    float preTouchTime;    

    /// <summary>
    /// Finger and highlight position in screen coordinates scaled to 0..1. Hooks set it before
    /// starting a tutorial, and startHighlight overwrites it with a button's center for
    /// PRESS_BUTTON.
    /// </summary>
    Vector2 highLightSceenPos;

    public int[] directionsZombieCount = new int[4];
    /// <summary>
    /// One list per CarDirection value, filled by onGunnerZombieNear and emptied only by reset.
    /// onGunnerCameraLookDirection points at the last entry of the list for the direction the
    /// camera faces.
    /// </summary>
    public List<Zombie>[] directionsNearZombies = new List<Zombie>[]{
        new List<Zombie>(),
        new List<Zombie>(),
        new List<Zombie>(),
        new List<Zombie>()
    };

    /// <summary>
    /// Tilt tutorial flags. The tutorial ends only after both sides have been seen since it
    /// started.
    /// </summary>
    bool isLeftTilt;
    bool isRightTilt;

    /// <summary>
    /// Passed to TutorialUISelectCtrl_H so that screen can end the H_CHOOSE_CONTROL tutorial
    /// itself.
    /// </summary>
    public delegate void ExternalEndTutorialEvent();

    /// <summary>
    /// One delegate instance, created in Awake, so the same reference that is registered on a
    /// button can later be removed from it.
    /// </summary>
    MyButton.ButtonEvent btClickEvent = null;
    /// <summary>
    /// Holds a single button's own click handlers while a one-button tutorial runs. They are
    /// re-registered and invoked when the tutorial ends.
    /// </summary>
    List<MyButton.ButtonEvent> btEventListBackup = new List<MyButton.ButtonEvent>();
    // Use this for initialization
    void Awake()
    {
        // Runs the MonoInstance base setup before the click delegate is created.
        base.Awake();
        
        btClickEvent = new MyButton.ButtonEvent(onButtonClick);
    }

    /// <summary>
    /// Empties only the per-direction zombie lists. The tutorial state and chain are left as they
    /// are.
    /// </summary>
    public void reset()
    {
        for (int i = 0; i < directionsNearZombies.Length; i++)
        {
            directionsNearZombies[i].Clear();
        }        
    }

    public void onGunnerNightModeEnter()
    {
        judgeAndStartNewTutorial(TutorialType.HINT_NIGHT_VISION);
    }

    public void onGunnerEnter()
    {
        judgeAndStartNewTutorial(TutorialType.G_WELCOM);
    }

    /// <summary>
    /// Chooses the opening gunner tutorial by unlockedMission. At 4 or more it is the item hint, at
    /// 2 or 3 the weapon switch, and otherwise the fire button; for example, unlockedMission 3
    /// starts G_SWITCH_WEAPON.
    /// </summary>
    public void onGunnerStart()
    {
        if (GameData.unlockedMission >= 4)
        {
            // Set before the judge call so the position is ready if the item hint starts. If the
            // hint is refused, the value stays here unused.
            highLightSceenPos = new Vector2(0.84625f, 0.6625f);
            judgeAndStartNewTutorial(TutorialType.G_HINT_ITEM);
        }
        else if (GameData.unlockedMission >= 2)
        {
            judgeAndStartNewTutorial(TutorialType.G_SWITCH_WEAPON);
        }
        else
        {
            judgeAndStartNewTutorial(TutorialType.G_BUTTON_FIRE);
        }
    }

    /// <summary>
    /// The landmine tutorial is ended by the player actually placing a mine, not by Update. Any
    /// other current type is ignored.
    /// </summary>
    public void onSetLandmine()
    {
        if (currentTutorialType == TutorialType.G_LANDMIND)
        {
            endCurrentTutoial();
        }
    }

    public void onSetHandGrenade()
    {
        if (currentTutorialType == TutorialType.G_HAND_GRENADE)
        {
            endCurrentTutoial();
        }
    }

    /// <summary>
    /// Points two world units above the dying zombie, converted to scaled screen coordinates.
    /// </summary>
    public void onGunnerBonusZombieDie(Transform trans)
    {
        if (canStartNewTutorial(TutorialType.G_HINT_BONUS_ZOMBIE))
        {            
            highLightSceenPos = world2sceenPos(trans.position + Vector3.up * 2);

            startNewTutroial();
        }
    }

    /// <summary>
    /// Files the zombie under the direction its creator faces toward the car. The cast to int is
    /// the list index.
    /// </summary>
    public void onGunnerZombieNear(Zombie zombie)
    {        
        directionsNearZombies[(int)zombie.creator.toCarDirection].Add(zombie);
    }

    /// <summary>
    /// Maps the camera yaw to one of four sectors 45 degrees wide, centred on 0, 90, 180 and 270.
    /// For example, yaw 100 lies between 67.5 and 112.5, so it maps to RIGHT, while yaw 45 falls
    /// between sectors.
    /// </summary>
    public void onGunnerCameraLookDirection(Transform cameraTrans)
    {
        if (canStartNewTutorial(TutorialType.G_HINT_FIRE))
        {
            float yaw = cameraTrans.eulerAngles.y;
            // Brings a negative yaw into the 0..360 range before the sector tests.
            if (yaw < 0)
            {
                yaw += 360;
            }

            CarDirection direction = CarDirection.NULL;
            float threshold = 22.5f;
            if (yaw < threshold || yaw > 360 - threshold)
            {
                direction = CarDirection.FORWARD;
            }
            else if (yaw > 90 - threshold && yaw < 90 + threshold)
            {
                direction = CarDirection.RIGHT;
            }
            else if (yaw > 180 - threshold && yaw < 180 + threshold)
            {
                direction = CarDirection.BACK;
            }
            else if (yaw > 270 - threshold && yaw < 270 + threshold)
            {
                direction = CarDirection.LEFT;
            }

            // canStartNewTutorial has already stored G_HINT_FIRE as the current type, so it is
            // cleared here when no sector matches. A later call can then test again.
            if (direction == CarDirection.NULL)
            {
                currentTutorialType = TutorialType.NULL_STAR;
                return;
            }

            List<Zombie> zombieList = directionsNearZombies[(int)direction];
            // Points at the most recently added zombie in that direction. With an empty list the
            // stored type is cleared, the same as above.
            if (zombieList.Count > 0)
            {
                Vector3 pos = zombieList[zombieList.Count - 1].transform.position;
                pos += Vector3.up * 2;

                highLightSceenPos = world2sceenPos(pos);

                startNewTutroial();
            }
            else
            {
                currentTutorialType = TutorialType.NULL_STAR;
            }            
        }
    }

    /// <summary>
    /// Picks the hint by zombie kind. The marker rises with the zombie's level: 2 units for L1
    /// female or fat, 3 for L2 and 4 for L3. Other L1 subtypes get no hint.
    /// </summary>
    public void onGunnerZombieHit(Zombie zombie)
    {              
        if (zombie.type == ObjectType.ZOMBIE_L1)
        {
            if (zombie.type2 == NorType.FEMALE)
            {
                if (canStartNewTutorial(TutorialType.G_HINT_FEMALE_ZOMBIE))
                {
                    highLightSceenPos = world2sceenPos(zombie.transform.position + Vector3.up * 2);

                    startNewTutroial();
                }
            }
            else if (zombie.type2 == NorType.FAT)
            {
                if (canStartNewTutorial(TutorialType.G_HINT_FAT_ZOMBIE))
                {
                    highLightSceenPos = world2sceenPos(zombie.transform.position + Vector3.up * 2);

                    startNewTutroial();
                }
            }
        }
        else if (zombie.type == ObjectType.ZOMBIE_L2)
        {
            if (canStartNewTutorial(TutorialType.G_HINT_L2_ZOMBIE))
            {
                highLightSceenPos = world2sceenPos(zombie.transform.position + Vector3.up * 3);

                startNewTutroial();
            }
        }
        else if (zombie.type == ObjectType.ZOMBIE_L3)
        {
            if (canStartNewTutorial(TutorialType.G_HINT_L3_ZOMBIE))
            {
                highLightSceenPos = world2sceenPos(zombie.transform.position + Vector3.up * 4);

                startNewTutroial();
            }
        } 
    }

    public void onGunnerCarDamage(float remainPercent)
    {
        if (canStartNewTutorial(TutorialType.G_FIRST_BLOOD))
        {
            // Fixed spot near the top left, given as screen fractions.
            highLightSceenPos = new Vector2(0.300F, 0.900F);//left, top 

            startNewTutroial();
        }
    }

    public void onUseOffBullet()
    {
        if (canStartNewTutorial(TutorialType.G_RELOAD))
        {
            // Fixed spot near the bottom, given as screen fractions.
            highLightSceenPos = new Vector2(0.400F, 0.100F);//left, top

            startNewTutroial();
        }
    }

    public void onHighwayEnter()
    {                        
        judgeAndStartNewTutorial(TutorialType.H_WELCOM);
    }

    public void onHighwayStart()
    {
        if (GameData.isHighwayButtonCtrl)
        {
            judgeAndStartNewTutorial(TutorialType.H_LEFT_RIGHT_BUTTON);
        }
        else
        {
            judgeAndStartNewTutorial(TutorialType.H_TILT);
        }                
    }

    public void onHighwayAppearBlock(H_RoadBlock block)
    {
        if (canStartNewTutorial(TutorialType.H_HINT_BLOCK))
        {            
            // Same conversion as world2sceenPos, written inline, with the marker one unit above
            // the block.
            highLightSceenPos = Camera.main.WorldToScreenPoint(block.transform.position + Vector3.up);
            highLightSceenPos = new Vector2(highLightSceenPos.x * MyScreen.inverseWidth,
                                            highLightSceenPos.y * MyScreen.inverseHeight);

            startNewTutroial();
        }
    }

    public void onHighwayAppearBonusZombie(Transform zombieTrans)
    {
        if (canStartNewTutorial(TutorialType.H_HINT_ZOMBIE_BONUS))
        {            
            highLightSceenPos = Camera.main.WorldToScreenPoint(zombieTrans.position + Vector3.up);
            highLightSceenPos = new Vector2(highLightSceenPos.x * MyScreen.inverseWidth,
                                            highLightSceenPos.y * MyScreen.inverseHeight);

            startNewTutroial();
        }
    }
    
    public void onHighwayCollectFull()
    {
        if (canStartNewTutorial(TutorialType.H_HINT_FIRE))
        {
            startNewTutroial();
        }      
    }

    /// <summary>
    /// A count of 1 or less gives the zombie-attack hint at that zombie, and 3 or more gives the
    /// speed-up tutorial. A count of exactly 2 does nothing.
    /// </summary>
    public void onHighwayZombieCatch(Transform zombieTrans, int currentCount)
    {
        if (zombieTrans == null)
        {
            return;
        }

        if (currentCount <= 1)
        {
            if (canStartNewTutorial(TutorialType.H_HINT_ZOMBIE_ATTACK))
            {                
                highLightSceenPos = Camera.main.WorldToScreenPoint(zombieTrans.position + Vector3.up * 2);
                highLightSceenPos = new Vector2(highLightSceenPos.x * MyScreen.inverseWidth,
                                                highLightSceenPos.y * MyScreen.inverseHeight);

                startNewTutroial();
            }
        }
        else if (currentCount >= 3)
        {
            judgeAndStartNewTutorial(TutorialType.H_SPEED_UP);
        }
    }

    /// <summary>
    /// Converts a world point to the scaled screen coordinates the finger objects use. The pixel
    /// position from WorldToScreenPoint is multiplied by MyScreen.inverseWidth and inverseHeight.
    /// </summary>
    Vector2 world2sceenPos(Vector3 worldPos)
    {
        // The implicit Vector3 to Vector2 conversion drops the depth value.
        Vector2 pos = Camera.main.WorldToScreenPoint(worldPos);
        pos = new Vector2(pos.x * MyScreen.inverseWidth,
                          pos.y * MyScreen.inverseHeight);

        return pos;
    }

    public void onHighwayCarCollide()
    {
        if (canStartNewTutorial(TutorialType.H_HINT_CAR_COLLIDE))
        {
            highLightSceenPos = new Vector2(0.300F, 0.900F);//left, top
            startNewTutroial();
        }
    }

    public void onGameComplete()
    {
        highLightSceenPos = new Vector2(0.1798941f, 0.5430921f);
        judgeAndStartNewTutorial(TutorialType.GAME_COMPLETE);
    }
    
    public void onLotteryShow()
    {
        highLightSceenPos = new Vector2(0.1392761f, 0.5779887f);
        judgeAndStartNewTutorial(TutorialType.LOTTERY_ENTER);
    }

    /// <summary>
    /// Starting the wheel is the action that ends the slide tutorial.
    /// </summary>
    public void onLotteryStartRotate()
    {
        if (currentTutorialType == TutorialType.LOTTERY_SLIDE_ROTATE)
        {
            endCurrentTutoial();
        }
    }

    public void onLotteryNeedClaim()
    {
        judgeAndStartNewTutorial(TutorialType.LOTTERY_CLAIM);
    }

    public void onLotteryNeedOnce()
    {
        judgeAndStartNewTutorial(TutorialType.LOTTERY_NEED_NOCE_MORE);
    }

    public void onCarportEnter()
    {
        judgeAndStartNewTutorial(TutorialType.CARPORT_ENTER);
    }

    public void onCarportCanPlay()
    {
        judgeAndStartNewTutorial(TutorialType.CARPORT_PLAY);
    }

    public void onRocketViewEnter()
    {
        judgeAndStartNewTutorial(TutorialType.ROCKET_BUY);
    }

    public void onMainMenuShowAndEnlessHint()
    {
        judgeAndStartNewTutorial(TutorialType.PRESS_ENDLESS_MODE_BUTTON);
    }

    public void onUIModeEnter()
    {
        judgeAndStartNewTutorial(TutorialType.ENTER_MODE_SELECT);
    }

    /// <summary>
    /// Every phase change restarts timeFlag, so each phase measures its own time from zero.
    /// </summary>
    void setState(TutorialState s)
    {
        tutorialState = s;
        timeFlag = 0;
    }

    void Update()
    {
        if (tutorialState == TutorialState.NULL)
        {
            return;
        }

        // While the tutorial has paused the game, elapsed time is taken from realtimeSinceStartup
        // against lastRealTime, so the phase timers keep advancing.
        float deltaTime = Time.deltaTime;
        if (isPauseGame)
        {
            deltaTime = Time.realtimeSinceStartup - lastRealTime;
            lastRealTime = Time.realtimeSinceStartup;
        }

        if (tutorialState == TutorialState.TUTORIAL_SHOW)
        {
            timeFlag += deltaTime;

            // After showTime the tutorial starts accepting the player's action.
            if (timeFlag > currentTutotialData.showTime)
            {
                setState(TutorialState.TUTORIAL_ING);

                if (currentTutotialData.operationType == TutorialOperationType.TAP_SCEEN)
                {
                    txtTouchToContinue.SetActiveRecursively(true);
                }

                // Once the grenade tutorial's intro is shown, the camera controller and its lerp
                // rotation are turned off while the player acts.
                if (currentTutorialType == TutorialType.G_HAND_GRENADE)
                {
                    MonoInstance<CameraController>.instance.enabled = false;
                    MonoInstance<CameraController>.instance.isLerpRotate = false;
                }                
            }

            return;
        }
        else if (tutorialState == TutorialState.TUTORIAL_HIDE)
        {
            timeFlag += deltaTime;

            // The state goes to NULL before onInternalTutorialEnd because that method may start
            // the chained tutorial, and canStartNewTutorial refuses unless the state is NULL.
            if (timeFlag > currentTutotialData.hideTime)
            {
                setState(TutorialState.NULL);
                onInternalTutorialEnd();
            }
            
            return;
        }
        else
        {
            // In ING, only the screen gestures are detected here. BUTTON_CLICK is finished by
            // onButtonClick, and some types are finished by hooks such as onSetLandmine or the
            // select screen's delegate.
            switch (currentTutotialData.operationType)
            {
                // Counts time while the first touch is moving, or while either mouse button is
                // held. The total need not be one unbroken move; it ends once more than 0.5 s has
                // built up.
                case TutorialOperationType.FLICK:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (Input.touchCount > 0)
                            {
                                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                                {
                                    timeFlag += deltaTime;
                                }
                            }
                        }
                        else
                        {
                            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
                            {
                                timeFlag += deltaTime;
                            }
                        }

                        if (timeFlag > 0.5F)
                        {
                            endCurrentTutoial();
                        }
                    }
                    break;

                case TutorialOperationType.TAP_SCEEN:
                    {
                        // A tap counts when the first touch is released or cancelled, or when the
                        // left mouse button comes up.
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (Input.touchCount > 0)
                            {
                                if (Input.GetTouch(0).phase == TouchPhase.Ended ||
                                    Input.GetTouch(0).phase == TouchPhase.Canceled)
                                {
                                    endCurrentTutoial();
                                }
                            }
                        }
                        else
                        {
                            if (Input.GetMouseButtonUp(0))
                            {
                                endCurrentTutoial();
                            }
                        }
                    }
                    break;

                // Two presses with no more than 0.5 s between them count as a double tap; a longer
                // gap restarts the count. The tutorial ends only if the collector is full, in
                // which case it fires the gun and stops the progress flash. Otherwise the count
                // simply resets. For example, taps at 10.0 s and 10.3 s reach a count of 2.
                case TutorialOperationType.DOUBLE_TAP_SCEEN:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (Input.touchCount > 0)
                            {
                                if (Input.GetTouch(0).phase == TouchPhase.Began)
                                {
                                    if ((Time.realtimeSinceStartup - preTouchTime) > 0.5F)
                                    {
                                        countTouch = 0;
                                    }

                                    preTouchTime = Time.realtimeSinceStartup;
                                    countTouch += 1;
                                    if (countTouch >= 2)
                                    {
                                        countTouch = 0;
                                        if (MonoInstance<H_Collector>.instance.isProgressFull)
                                        {
                                            MonoInstance<H_Gun>.instance.startShoot();

                                            H_UIPlaying.instance.stopFlashProgress();

                                            endCurrentTutoial();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                if ((Time.realtimeSinceStartup - preTouchTime) > 0.5F)
                                {
                                    countTouch = 0;
                                }

                                preTouchTime = Time.realtimeSinceStartup;
                                countTouch += 1;
                                if (countTouch >= 2)
                                {
                                    countTouch = 0;
                                    if (MonoInstance<H_Collector>.instance.isProgressFull)
                                    {
                                        MonoInstance<H_Gun>.instance.startShoot();

                                        H_UIPlaying.instance.stopFlashProgress();

                                        endCurrentTutoial();
                                    }
                                }
                            }
                        }
                    }
                    break;

                // On Android the negated Y acceleration is scaled by 2 and clamped to -1..1; for
                // example, acceleration.y -0.3 gives 0.6, a right tilt. Elsewhere the Horizontal
                // axis is used. Values within 0.1 of zero are ignored, and the second side seen,
                // in either order, ends the tutorial.
                case TutorialOperationType.TILT:
                    {
                        float pitch = 0;
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            float y = -Input.acceleration.y / 0.5F;
                            y = Mathf.Clamp(y, -1, 1);
                            pitch = y;   
                        }
                        else
                        {
                            pitch = Input.GetAxis("Horizontal");
                        }
                        if (pitch > 0.1F)
                        {
                            isRightTilt = true;

                            if (isLeftTilt)
                            {
                                endCurrentTutoial(); return;
                            }
                        }
                        if (pitch < -0.1F)
                        {
                            isLeftTilt = true;

                            if (isRightTilt)
                            {
                                endCurrentTutoial(); return;
                            }
                        }
                    }
                    break;

                // Ends on its own after more than 2 seconds in ING.
                case TutorialOperationType.NOTHING_BUT_WAIT:
                    {
                        timeFlag += deltaTime;
                        if (timeFlag > 2)
                        {
                            endCurrentTutoial();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Registered on the tutorial's buttons and counts only during ING of a BUTTON_CLICK tutorial.
    /// With one button the first press ends the tutorial; with two, both must be pressed, in either
    /// order.
    /// </summary>
    public void onButtonClick(MyButton bt)
    {
        if (currentTutorialType == TutorialType.NULL_STAR)
        {
            return;
        }

        if (tutorialState != TutorialState.TUTORIAL_ING)
        {
            return;
        }

        if (currentTutotialData.operationType == TutorialOperationType.BUTTON_CLICK)
        {
            if (bt == currentBt)
            {
                isBtClicked = true;
                if ((currentBt2 == null) || isBt2Clicked)
                {
                    endCurrentTutoial();
                }
            }
            else if (bt == currentBt2)
            {
                isBt2Clicked = true;
                if (isBtClicked)
                {
                    endCurrentTutoial();
                }
            }
        }
    }

    /// <summary>
    /// Checks in order: tutorials are enabled, no tutorial is running, the type matches any pending
    /// chained tutorial, the type is not done, and its prerequisite is done. When it passes, the
    /// type is left in currentTutorialType for startNewTutroial.
    /// </summary>
    bool canStartNewTutorial(TutorialType type)
    {
        if (!GameController.isAddTutorial)
        {
            return false;
        }

        if (tutorialState != TutorialState.NULL)
        {
            return false;
        }

        // For example, if the chain expects X and a hook asks for Y, Y is refused until X has run.
        if ((nextTutorial != type) && (nextTutorial != TutorialType.NULL_STAR))
        {
            return false;
        }

        currentTutorialType = type;

        // The prerequisite comes from the type's data as needAfterTutorial. Because
        // isTutorialCompleted treats out-of-range values as done, a prerequisite outside 0..44
        // always counts as met.
        if (isTutorialCompleted(currentTutorialType) ||
            (!isAfterTutorialCompleted(currentTutorialType)))
        {
            currentTutorialType = TutorialType.NULL_STAR;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Expects canStartNewTutorial to have stored the type. It loads the data, performs the setup,
    /// and only then enters SHOW.
    /// </summary>
    void startNewTutroial()
    {
        if (currentTutorialType == TutorialType.NULL_STAR)
        {
            return;
        }

        currentTutotialData = TutorialDataGetter.getTutorialData(currentTutorialType);

        onInternalTutorialEnter();

        setState(TutorialState.TUTORIAL_SHOW);
    }

    bool judgeAndStartNewTutorial(TutorialType type)
    {
        if (!canStartNewTutorial(type))
        {
            return false;
        }

        startNewTutroial();
        return true;
    }

    /// <summary>
    /// Stops the visuals that must end at once and enters HIDE. The rest of the cleanup waits until
    /// hideTime passes, in onInternalTutorialEnd. It is called from Update, onButtonClick, the item
    /// and lottery hooks, and the select screen's delegate.
    /// </summary>
    void endCurrentTutoial()
    {
        switch (currentTutotialData.operationType)
        {
            case TutorialOperationType.BUTTON_CLICK:
                break;

            case TutorialOperationType.FLICK:
                ojNormalFinger.animation.Stop();
                ojNormalFinger.SetActiveRecursively(false);
                break;

            case TutorialOperationType.TAP_SCEEN:
                if (currentTutotialData.operationType == TutorialOperationType.TAP_SCEEN)
                {
                    txtTouchToContinue.SetActiveRecursively(false);
                }
                break;
        }

        // These types play a gesture on ojNormalFinger during setup, so it is stopped here
        // whatever their operation type.
        if (currentTutorialType == TutorialType.G_LANDMIND ||
            currentTutorialType == TutorialType.G_HAND_GRENADE ||
            currentTutorialType == TutorialType.LOTTERY_SLIDE_ROTATE)
        {
            ojNormalFinger.animation.Stop();
            ojNormalFinger.SetActiveRecursively(false);
        }

        if (isShowDescribe)
        {
            if (!isDestribeBackMoreBlack)
            {
                playAnim(ojDescribe.animation, animNameDescribeHide);
            }
            else
            {
                playAnim(ojDescribe.animation, animNameDescribeHide2);
            }
        }

        // The highlight image stops flashing and is left tinted gray.
        if (currentHighlightImg != null)
        {
            stopAnim(currentHighlightImg.animation, animNameImgHighlight);
            currentHighlightImg.color = Color.gray;
        }

        endHighlight();

        // Hides the fixed finger (index 3) that the H_HINT_FIRE setup shows.
        if(currentTutorialType == TutorialType.H_HINT_FIRE)
        {
            int fingerIndex = 3;

            ojFingerList[fingerIndex].active = false;
            stopAnim(ojFingerList[fingerIndex].animation, animFingerPointAnimList[fingerIndex]);
        }

        setState(TutorialState.TUTORIAL_HIDE);        
    }

    /// <summary>
    /// Per-type setup picks the UI whose input is blocked, the button or buttons that must be
    /// pressed and any highlight image. It also prepares the game, for example by granting one item
    /// or pausing zombie creation. The common steps that follow depend on these fields, so they
    /// must be set first.
    /// </summary>
    void onInternalTutorialEnter()
    {
        switch (currentTutorialType)
        {
            case TutorialType.H_WELCOM:
                currentUI = UIPrepare.instance;                
                break;

            case TutorialType.H_PRESS_TO_START:                
                currentUI = UIPrepare.instance;
                currentBt = UIPrepare.instance.uiGetter.btPlay;                
                break;

            case TutorialType.H_HINT_BLOCK:
                currentUI = H_UIPlaying.instance;
                break;

            case TutorialType.H_HINT_ZOMBIE_BONUS:
                currentUI = H_UIPlaying.instance;
                break;

            case TutorialType.H_HINT_ZOMBIE_ATTACK:
                currentUI = H_UIPlaying.instance;
                
                ojRubZombieHint.SetActiveRecursively(true);
                break;

            case TutorialType.H_SPEED_UP:
                // Makes sure at least one speed-up is available for the tutorial to teach, and
                // shows the new amount.
                if (MonoInstance<H_Car>.instance.currentSpeedUp <= 0)
                {
                    MonoInstance<H_Car>.instance.currentSpeedUp = 1;
                    H_UIPlaying.instance.refreshSpeedUpAmounts(
                        MonoInstance<H_Car>.instance.currentSpeedUp,
                        MonoInstance<H_Car>.instance.property_speedUpAmounts);
                }

                highLightSceenPos = new Vector2(0.5F, 0.13F);
                currentUI = H_UIPlaying.instance;
                break;

            case TutorialType.H_HINT_FIRE:
                currentUI = H_UIPlaying.instance;
                currentBt = H_UIPlaying.instance.uiGetter.btFire;
                currentHighlightImg = H_UIPlaying.instance.uiGetter.imgCollectProgress;

                Vector2 fingerPos = new Vector2(0.95F, 0.7F);
                // Sets the flag directly instead of calling pauseGame, so the game controllers
                // keep running. playAnim and Update still take their paused paths, and
                // onInternalTutorialEnd calls resumeGame because the flag is true.
                isPauseGame = true;

                int fingerIndex = 3;
                fingerPosHolder.position = new Vector3(fingerPos.x, fingerPos.y, fingerPosHolder.position.z);

                ojFingerList[fingerIndex].active = true;
                playAnim(ojFingerList[fingerIndex].animation, animFingerPointAnimList[fingerIndex]);

                break;


            case TutorialType.H_HINT_CAR_COLLIDE:
                currentUI = H_UIPlaying.instance;
                currentHighlightImg = H_UIPlaying.instance.uiGetter.imgHealthProgress;
                break;

            case TutorialType.H_USE_ADD_HEALTH:
                // Grants one health bag when there are none, so the highlighted button has
                // something to use.
                if (GameData.healthBags <= 0)
                {
                    GameData.healthBags = 1;
                    H_UIPlaying.instance.refreshHealthBagNum(1);
                }

                currentUI = H_UIPlaying.instance;
                currentBt = H_UIPlaying.instance.uiGetter.btHealthAdd;
                break;

            case TutorialType.H_LEFT_RIGHT_BUTTON:
                currentUI = H_UIPlaying.instance;
                currentBt = H_UIPlaying.instance.uiGetter.btRight;
                currentBt2 = H_UIPlaying.instance.uiGetter.btLeft;

                // Holds back game progress until the left and right buttons have both been
                // pressed. onInternalTutorialEnd clears it.
                MonoInstance<H_GameStateController>.instance.isPauseGameProgress = true;
                break;            

            case TutorialType.H_TILT:
                MonoInstance<H_GameStateController>.instance.isPauseGameProgress = true;
                currentUI = H_UIPlaying.instance;                
                break;

            case TutorialType.H_CHOOSE_CONTROL:
                ojSelectCtrl.active = true;

                // The select screen ends this tutorial itself through the delegate.
                MonoInstance<TutorialUISelectCtrl_H>.instance.endTutorial = new ExternalEndTutorialEvent(endCurrentTutoial);
                MonoInstance<TutorialUISelectCtrl_H>.instance.show();

                currentUI = UIPrepare.instance;
                break;

            case TutorialType.G_WELCOM:
                currentUI = UIPrepare.instance;
                break;

            case TutorialType.G_SWIPE_TURN_AROUND:
                currentUI = UIPrepare.instance;                
                break;

            case TutorialType.G_PRESS_TO_START:
                currentUI = UIPrepare.instance;
                currentBt = UIPrepare.instance.uiGetter.btPlay;                
                break;

            case TutorialType.G_BUTTON_FIRE:
                currentUI = UIPlaying.instance;
                currentBt = UIPlaying.instance.uiGetter.btFire;

                MonoInstance<GameStateController>.instance.isPauseCreateZombie = true;
                break;

            case TutorialType.G_HINT_FIRE:
                currentUI = UIPlaying.instance;
                currentBt = UIPlaying.instance.uiGetter.btFire;
                break;

            case TutorialType.G_HINT_BONUS_ZOMBIE:
                break;

            case TutorialType.G_FIRST_BLOOD:
                currentHighlightImg = UIPlaying.instance.uiGetter.imgHealthProgress;
                break;

            case TutorialType.G_USE_ADD_HEALTH:
                if (GameData.healthBags <= 0)
                {
                    GameData.healthBags = 1;
                    UIPlaying.instance.refreshHealthBagNum(1);
                }

                currentUI = UIPlaying.instance;
                currentBt = UIPlaying.instance.uiGetter.btHealthBag;
                break;

            case TutorialType.G_RELOAD:
                break;

            case TutorialType.G_HINT_FEMALE_ZOMBIE:
                break;

            case TutorialType.G_HINT_FAT_ZOMBIE:
                break;

            case TutorialType.G_HINT_L2_ZOMBIE:
                break;

            case TutorialType.G_HINT_L3_ZOMBIE:
                break;

            case TutorialType.G_SWITCH_WEAPON:
                currentUI = UIPlaying.instance;
                currentBt = UIPlaying.instance.uiGetter.btRocket;
                break;

            case TutorialType.G_HINT_ITEM:
                currentUI = UIPlaying.instance;

                // Sets the car's healFlag to half of property_health and shows it on the health
                // bar.
                MonoInstance<Car>.instance.healFlag = 0.5F * MonoInstance<Car>.instance.property_health;
                UIPlaying.instance.updateHealth(MonoInstance<Car>.instance.healFlag,
                                                MonoInstance<Car>.instance.property_health);
                break;

            case TutorialType.G_LANDMIND:
                {
                    if (GameData.landmines <= 0)
                    {
                        GameData.landmines = 1;
                        UIPlaying.instance.refreshLandmineNum(1);
                    }

                    currentUI = UIPlaying.instance;
                    currentBt = UIPlaying.instance.uiGetter.btLandmine;

                    MonoInstance<GameStateController>.instance.isPauseCreateZombie = true;

                    ojNormalFinger.SetActiveRecursively(true);
                    playAnim(ojNormalFinger.animation, animNameFinger_setLandmine);
                }
                break;

            case TutorialType.G_HAND_GRENADE:
                {
                    // Starts the camera's lerp rotation with argument 1 for the grenade lesson.
                    MonoInstance<CameraController>.instance.startLerpRotate(1);

                    if (GameData.handGrenades <= 0)
                    {
                        GameData.handGrenades = 1;
                        UIPlaying.instance.refreshHandGrenadeNum(1);
                    }

                    currentUI = UIPlaying.instance;
                    currentBt = UIPlaying.instance.uiGetter.btHandGrenade;

                    MonoInstance<GameStateController>.instance.isPauseCreateZombie = true;

                    ojNormalFinger.SetActiveRecursively(true);
                    playAnim(ojNormalFinger.animation, animNameFinger_setHandgrenade);
                }
                break;

            case TutorialType.G_HINT_BLOOD:
                highLightSceenPos = new Vector2(0.300F, 0.900F);//left, top

                currentUI = UIPlaying.instance;
                currentHighlightImg = UIPlaying.instance.uiGetter.imgHealthProgress;
                break;

            case TutorialType.GAME_COMPLETE:
                currentUI = UIGameComplete.instance;
                isDestribeBackMoreBlack = true;
                break;

            case TutorialType.GET_THREE_STARS_LOTTERY:
                currentUI = UIGameComplete.instance;
                currentBt = UIGameComplete.instance.uiGetter.btLottery;
                isDestribeBackMoreBlack = true;
                break;

            case TutorialType.LOTTERY_ENTER:
                currentUI = UILottery.instance;

                UILottery.instance.setRotateble(false);
                break;

            case TutorialType.LOTTERY_SLIDE_ROTATE:
                currentUI = UILottery.instance;

                ojNormalFinger.SetActiveRecursively(true);
                playAnim(ojNormalFinger.animation, animNameFinger_lotteryFlick);
                break;

            case TutorialType.LOTTERY_CLAIM:
                currentUI = UILottery.instance;
                currentBt = UILottery.instance.uiGetter.btClaim;                
                break;

            case TutorialType.LOTTERY_NEED_NOCE_MORE:
                currentUI = UILottery.instance;
                currentBt = UILottery.instance.uiGetter.btOnceMore;
                break;

            case TutorialType.CARPORT_ENTER:
                currentUI = P_UICarport.instance;
                break;


            case TutorialType.ROCKET_VIEW_ENTER:
                currentUI = P_UICarport.instance;
                currentBt = P_UICarport.instance.uiGetter.btUpgradeRocket;
                break;

            case TutorialType.ROCKET_BUY:
                {
                    // Adds the first rocket price to the player's money so the highlighted
                    // purchase can be paid for, and skips the confirm dialog.
                    int price = GameController.rocketPriceList[0];
                    GameData.money += price;
                    UIHead.instance.refreshMoney(GameData.money);

                    currentUI = P_UIUpgrade.instance;                    
                    currentBt = P_UIUpgrade.instance.uiGetter.btBuy;

                    P_UIUpgrade.instance.isBuyShowSureDialog = false;
                }
                break;

            case TutorialType.ROCKET_BUY_BACK:
                currentUI = P_UIUpgrade.instance;                 
                currentBt = UIHead.instance.uiGetter.btBack;
                break;            

            case TutorialType.CARPORT_PLAY:
                currentUI = P_UICarport.instance;
                currentBt = P_UICarport.instance.uiGetter.btPlay;
                highLightSceenPos = new Vector2(0.89375f, 0.15f);
                break;

            case TutorialType.PRESS_ENDLESS_MODE_BUTTON:
                currentUI = UIMainMenu.instance;
                currentBt = UIMainMenu.instance.uiGetter.btEndlessMode;
                break;

            case TutorialType.ENTER_MODE_SELECT:
                currentUI = UIGameMode.instance;
                break;

            case TutorialType.HINT_NIGHT_VISION:
                currentUI = UIPrepare.instance;
                break;
            case TutorialType.OPEN_NIGHT_VISION:
                currentUI = UIPrepare.instance;
                currentBt = UIPrepare.instance.uiGetter.btNightVision;
                break;
                
        }

        // A description of two characters or fewer counts as none.
        if (currentTutotialData.describe.Length > 2)
        {
            isShowDescribe = true;
        }
        else
        {
            isShowDescribe = false;
        }


        // Pausing happens before the describe and highlight animations start, so they use the
        // paused playback path.
        if (currentTutotialData.isPause)
        {
            pauseGame();
        }

        if (isShowDescribe)
        {
            ojDescribe.SetActiveRecursively(true);
            txtDescribe.text = currentTutotialData.describe;

            if (!isDestribeBackMoreBlack)
            {
                playAnim(ojDescribe.animation, animNameDescribeShow);
            }
            else
            {
                playAnim(ojDescribe.animation, animNameDescribeShow2);
            }
        }

        // Adds an Animation component if the image has none, then registers the highlight clip
        // under its name.
        if (currentHighlightImg != null)
        {
            if (currentHighlightImg.animation == null)
            {
                currentHighlightImg.gameObject.AddComponent<Animation>();
            }
            currentHighlightImg.animation.AddClip(animClipImgHightlight, animNameImgHighlight);
            playAnim(currentHighlightImg.animation, animNameImgHighlight);
        }

        // Blocking and highlighting run after the per-type setup because they read currentUI,
        // currentBt and currentBt2.
        lockBackButton();
        lockCurrentButtons();
        startHighlight();

        isBtClicked = false;
        isBt2Clicked = false;

        // Every BUTTON_CLICK type needs currentBt set above. With a single button, that button's
        // handler list is first copied into the backup and cleared, then the tutorial handler is
        // added. With two buttons, both keep their handlers and also get the tutorial handler.
        switch (currentTutotialData.operationType)
        {
            case TutorialOperationType.BUTTON_CLICK:
                if (currentBt2 == null)
                {
                    backupCurrentButtonEvents();
                }
                currentBt.registerButtonClickEvent(btClickEvent);
                if (currentBt2 != null)
                {
                    currentBt2.registerButtonClickEvent(btClickEvent);
                }
                break;

            case TutorialOperationType.FLICK:
                {
                    ojNormalFinger.SetActiveRecursively(true);
                    playAnim(ojNormalFinger.animation, animNameFingerFlick);
                }
                break;

            case TutorialOperationType.DOUBLE_TAP_SCEEN:
                {
                    countTouch = 0;
                }
                break;

            case TutorialOperationType.TILT:
                {
                    isLeftTilt = false;
                    isRightTilt = false;
                }
                break;
        }                
    }

    /// <summary>
    /// Runs after the hide time. It reverses the per-type setup, hides the panel, resumes the game,
    /// restores input, detaches the tutorial handler, marks the type completed and then follows or
    /// ends the chain.
    /// </summary>
    void onInternalTutorialEnd()
    {
        switch (currentTutorialType)
        {
            case TutorialType.H_LEFT_RIGHT_BUTTON:
                MonoInstance<H_GameStateController>.instance.isPauseGameProgress = false;
                break;

            case TutorialType.H_TILT:
                MonoInstance<H_GameStateController>.instance.isPauseGameProgress = false;
                break;

            case TutorialType.H_CHOOSE_CONTROL:                
                ojSelectCtrl.SetActiveRecursively(false);                
                break;

            case TutorialType.H_HINT_ZOMBIE_ATTACK:                
                ojRubZombieHint.SetActiveRecursively(false);
                break;

            case TutorialType.G_BUTTON_FIRE:
                MonoInstance<GameStateController>.instance.isPauseCreateZombie = false;
                break;

            case TutorialType.G_LANDMIND:
                MonoInstance<GameStateController>.instance.isPauseCreateZombie = false;
                MonoInstance<CameraController>.instance.enabled = true;
                break;

            case TutorialType.G_HAND_GRENADE:
                MonoInstance<GameStateController>.instance.isPauseCreateZombie = false;
                break;

            case TutorialType.GAME_COMPLETE:
                isDestribeBackMoreBlack = false;
                break;

            case TutorialType.GET_THREE_STARS_LOTTERY:
                isDestribeBackMoreBlack = false;
                break;

            case TutorialType.LOTTERY_ENTER:
                UILottery.instance.setRotateble(true);
                break;
            case TutorialType.OPEN_NIGHT_VISION:
                UIPrepare.instance.enableTasksView(true);
                break;

        }

        if (isShowDescribe)
        {
            isShowDescribe = false;

            ojDescribe.SetActiveRecursively(false);
        }

        // The flick finger is left tinted gray.
        if (currentTutotialData.operationType == TutorialOperationType.FLICK)
        {
            ojNormalFinger.guiTexture.color = Color.gray;
        }

        if (isPauseGame)
        {
            resumeGame();
        }

        unlockBackButton();
        unlockCurrentButtons();

        currentUI = null;
        // Kept because currentBt is cleared before the backed-up handlers are restored on this
        // button.
        MyButton previousBt = currentBt;
        if (currentBt != null)
        {            
            currentBt.removeButtonClickEvent(btClickEvent);            
            currentBt = null;            
        }
        if (currentBt2 != null)
        {
            currentBt2.removeButtonClickEvent(btClickEvent);
            currentBt2 = null;
        }

        currentHighlightImg = null;

        // Marks the type completed, so canStartNewTutorial refuses it from now on.
        GameData.tutorialCompleteList[(int)currentTutorialType] = true;

        // If the chained tutorial is refused, nextTutorial still holds it, and only that type can
        // pass canStartNewTutorial until it runs.
        nextTutorial = currentTutotialData.nextTutorial;
        if (nextTutorial != TutorialType.NULL_STAR)
        {
            // On the chain path the button's own handlers run before the next tutorial is judged.
            if (previousBt != null)
            {
                restoreAndInvokeCurrentButtonEvents(previousBt);
            }
            judgeAndStartNewTutorial(nextTutorial);
        }
        else
        {
            // Without a chain the tutorial is cleared before the button's handlers run, so any
            // hook they trigger finds the controller idle.
            currentTutorialType = TutorialType.NULL_STAR;
            currentTutotialData = null;

            if (previousBt != null)
            {
                restoreAndInvokeCurrentButtonEvents(previousBt);
            }
        }
    }

    /// <summary>
    /// Values outside 0..44 count as completed; for example, a value of 45 returns true without
    /// reading the list.
    /// </summary>
    public bool isTutorialCompleted(TutorialType type)
    {
        if ((int)type < 0 || (int)type >= TUTURIAL_AMOUNTS)
        {
            return true;
        }

        return GameData.tutorialCompleteList[(int)type];
    }

    /// <summary>
    /// A type's prerequisite is the needAfterTutorial in its data.
    /// </summary>
    bool isAfterTutorialCompleted(TutorialType type)
    {
        return isTutorialCompleted(TutorialDataGetter.getTutorialData(type).needAfterTutorial);
    }

    /// <summary>
    /// Copies the current button's handlers from getButtonClickEventList into the backup, then
    /// clears that list. A missing button is logged and nothing is copied.
    /// </summary>
    void backupCurrentButtonEvents()
    {
        if (currentBt == null)
        {
            Debug.LogError("current bt is null");
            return;
        } 
        
        btEventListBackup.Clear();
        var list = currentBt.getButtonClickEventList();
        for (int i = 0; i < list.Count; i++)
        {
            btEventListBackup.Add(list[i]);            
        }

        list.Clear();
    }

    /// <summary>
    /// Re-registers the backed-up handlers on bt, empties the backup, then calls every handler in
    /// bt's list with bt. The press made during the tutorial reaches its normal targets only now.
    /// With an empty backup nothing is called.
    /// </summary>
    void restoreAndInvokeCurrentButtonEvents(MyButton bt)
    {
        if (bt == null)
        {
            Debug.LogError("bt is null");
            return;
        }

        if (btEventListBackup.Count == 0)
        {
            return;
        }

        for (int i = 0; i < btEventListBackup.Count; i++)
        {
            bt.registerButtonClickEvent(btEventListBackup[i]);            
        }
        btEventListBackup.Clear();

        var list = bt.getButtonClickEventList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i](bt);
        }
    }

    /// <summary>
    /// Sets the back-button lock on each state controller whose instance exists, since only some
    /// are present in a given scene.
    /// </summary>
    void lockBackButton()
    {
        if (MonoInstance<H_GameStateController>.instance != null)
        {
            MonoInstance<H_GameStateController>.instance.isLockBackButton = true;
        }

        if (MonoInstance<GameStateController>.instance != null)
        {
            MonoInstance<GameStateController>.instance.isLockBackButton = true;
        }

        if (MonoInstance<GameMenuController>.instance != null)
        {
            MonoInstance<GameMenuController>.instance.isLockBackButton = true;
        }

        if (MonoInstance<P_GameStateController>.instance != null)
        {
            MonoInstance<P_GameStateController>.instance.isLockBackButton = true;
        }
    }

    void unlockBackButton()
    {
        if (MonoInstance<H_GameStateController>.instance != null)
        {
            MonoInstance<H_GameStateController>.instance.isLockBackButton = false;
        }

        if (MonoInstance<GameStateController>.instance != null)
        {
            MonoInstance<GameStateController>.instance.isLockBackButton = false;
        }

        if (MonoInstance<GameMenuController>.instance != null)
        {
            MonoInstance<GameMenuController>.instance.isLockBackButton = false;
        }

        if (MonoInstance<P_GameStateController>.instance != null)
        {
            MonoInstance<P_GameStateController>.instance.isLockBackButton = false;
        }
    }

    /// <summary>
    /// Blocks the stable UI and the current UI, then sets isExtraIgnoreInput false on the
    /// tutorial's own buttons so they can still be pressed.
    /// </summary>
    void lockCurrentButtons()
    {
        MonoInstance<UISwitcher>.instance.extraIgnoreStableUIInput();      

        if (currentUI != null)
        {
            currentUI.extraIgnoreInput();
        }
        if (currentBt != null)
        {
            currentBt.isExtraIgnoreInput = false;
        }
        if (currentBt2 != null)
        {
            currentBt2.isExtraIgnoreInput = false;
        }
    }    

    /// <summary>
    /// Restores input on the stable UI and the current UI. The buttons' own flag is not changed
    /// here.
    /// </summary>
    void unlockCurrentButtons()
    {
        MonoInstance<UISwitcher>.instance.extraAcceptStableUIInput();

        if (currentUI != null)
        {
            currentUI.extraAcceptInput();
        }
    }

    /// <summary>
    /// Pauses whichever gameplay controller exists and starts the realtime stamp, so the first
    /// paused Update measures from this moment.
    /// </summary>
    void pauseGame()
    {
        isPauseGame = true;

        if (MonoInstance<H_GameStateController>.instance != null)
        {
            MonoInstance<H_GameStateController>.instance.pauseGame();
        }

        if (MonoInstance<GameStateController>.instance != null)
        {
            MonoInstance<GameStateController>.instance.pauseGame();
        }

        lastRealTime = Time.realtimeSinceStartup;
    }

    void resumeGame()
    {
        isPauseGame = false;

        if (MonoInstance<H_GameStateController>.instance != null)
        {
            MonoInstance<H_GameStateController>.instance.resumeGame();
        }

        if (MonoInstance<GameStateController>.instance != null)
        {
            MonoInstance<GameStateController>.instance.resumeGame();
        }
    }

    /// <summary>
    /// While paused, plays the named AnimationState through PlayAnimationWhenPause; otherwise it
    /// plays the clip by name.
    /// </summary>
    void playAnim(Animation animationHolder, string name)
    {
        if (isPauseGame)
        {
            PlayAnimationWhenPause.instance.playAnimation(animationHolder[name]);
        }
        else
        {
            animationHolder.Play(name);
        }
    }

    /// <summary>
    /// When not paused, Stop() with no argument stops every clip on the holder, not only the named
    /// one.
    /// </summary>
    void stopAnim(Animation animationHolder, string name)
    {
        if (isPauseGame)
        {
            PlayAnimationWhenPause.instance.stopAnimation(animationHolder[name]);
        }
        else
        {
            animationHolder.Stop();
        }
    }

    /// <summary>
    /// PRESS_BUTTON puts the finger on the button's center, and a second finger on currentBt2 when
    /// present, both using the first finger's depth. DOUBLE_TAP uses highLightSceenPos as set. Any
    /// other type shows a directional finger at index highlightType minus 3; for example, a value
    /// of 5 selects entry 2 of ojFingerList and animFingerPointAnimList.
    /// </summary>
    void startHighlight()
    {        
        if (currentTutotialData.highlightType != TutorialHighlightType.NULL)
        {
            if (currentTutotialData.highlightType == TutorialHighlightType.PRESS_BUTTON)
            {
                if (currentBt != null)
                {
                    // getCenterPos is cast to Vector2, and the result replaces any position a hook
                    // set earlier.
                    highLightSceenPos = (Vector2)currentBt.getCenterPos();
                }

                ojNormalFinger.SetActiveRecursively(true);
                ojNormalFinger.transform.position = new Vector3(highLightSceenPos.x, highLightSceenPos.y, ojNormalFinger.transform.position.z);                
                playAnim(ojNormalFinger.animation, animNameFingerClick);

                if (currentBt2 != null)
                {
                    highLightSceenPos = (Vector2)currentBt2.getCenterPos();

                    ojNormalFinger2.SetActiveRecursively(true);
                    ojNormalFinger2.transform.position = new Vector3(highLightSceenPos.x, highLightSceenPos.y, ojNormalFinger.transform.position.z);
                    playAnim(ojNormalFinger2.animation, animNameFingerClick2);
                }

            }
            else if(currentTutotialData.highlightType == TutorialHighlightType.DOUBLE_TAP)
            {
                ojNormalFinger.SetActiveRecursively(true);
                ojNormalFinger.transform.position = new Vector3(highLightSceenPos.x, highLightSceenPos.y, ojNormalFinger.transform.position.z);
                playAnim(ojNormalFinger.animation, animNameFingerDoubleTap);
            }
            else
            {
                int fingerIndex = (int)currentTutotialData.highlightType - 3;

                fingerPosHolder.position = new Vector3(highLightSceenPos.x, highLightSceenPos.y, fingerPosHolder.position.z);

                ojFingerList[fingerIndex].active = true;
                playAnim(ojFingerList[fingerIndex].animation, animFingerPointAnimList[fingerIndex]);
            }
        }
    }

    /// <summary>
    /// Mirrors startHighlight and runs while the data is still set. PRESS_BUTTON stops and hides
    /// both fingers even when only one was shown.
    /// </summary>
    void endHighlight()
    {        
        if (currentTutotialData.highlightType != TutorialHighlightType.NULL)
        {
            if (currentTutotialData.highlightType == TutorialHighlightType.PRESS_BUTTON)
            {                
                stopAnim(ojNormalFinger.animation, animNameFingerClick);
                stopAnim(ojNormalFinger2.animation, animNameFingerClick2);

                ojNormalFinger.SetActiveRecursively(false);
                ojNormalFinger2.SetActiveRecursively(false);
            }
            else if (currentTutotialData.highlightType == TutorialHighlightType.DOUBLE_TAP)
            {
                stopAnim(ojNormalFinger.animation, animNameFingerDoubleTap);
                ojNormalFinger.SetActiveRecursively(false);
            }
            else
            {
                int fingerIndex = (int)currentTutotialData.highlightType - 3;

                ojFingerList[fingerIndex].active = false;
                stopAnim(ojFingerList[fingerIndex].animation, animFingerPointAnimList[fingerIndex]);
            }
        }        
    }        
}
