/*
 * Ends a highway run. On entry it moves the money, health bags, grenades and landmines gathered in
 * the run into GameData, saves, clears the zombies, and calls Platform.showFullScreenSmall on
 * every second game over. Clicks are matched against both the complete and the failed result
 * screens, whichever has its uiGetter set, and lead to retry, menu, lottery or continue. update
 * lets a tap skip the result animation on a passed level.
 */
using UnityEngine;

public class H_GameStateOver : State<H_GameStateController> {
    private bool hasTouchEnter;
    private static H_GameStateOver instance;
    public static H_GameStateOver getInstance() {
        if (instance == null) {
            instance = new H_GameStateOver();
        }
        return instance;
    }
    public override void enter(H_GameStateController owner) {
        // The run's pickups stay on the owner until now, so they reach GameData only when a run
        // ends, and saveAllData right after makes them persist.
        GameData.money += owner.moneyAdd;
        GameData.healthBags += owner.healthBagsAdd;
        GameData.handGrenades += owner.handGrenadeAdd;
        GameData.landmines += owner.landmineAdd;
        owner.hasResultAnimOver = true;
        GameData.hasPassHighwayTutorial = true;
        GameData.saveAllData();

        // Cleared on each entry so a press that began before this state does not count as half of
        // a tap in update.
        hasTouchEnter = false;

        MonoInstance<H_ZombieCreator>.instance.destroyAll();
        GameController.gameOverCount++;
        // The counter lives on across runs: the first game over leaves it at 1, the second reaches
        // 2, calls the full-screen view and resets it to 0.
        if (GameController.gameOverCount >= 2) {
            GameController.gameOverCount = 0;
            Platform.showFullScreenSmall();
        }
    }
    public override void onMessage(H_GameStateController owner, Telegram telegram) {
    }
    public override void onButtonDown(H_GameStateController owner, MyButton bt) {
    }
    public override void onButtonUp(H_GameStateController owner, MyButton bt) {
    }
    
    public override void onButtonClick(H_GameStateController owner, MyButton bt) {
        if (UIGameComplete.instance.uiGetter != null) {
            if (bt == UIGameComplete.instance.uiGetter.btRetry) {
                // Retry lowers the career level by one unless this is the final mission, then
                // picks the scene from the new level: level 3 becomes 2 and loads the carport,
                // level 2 becomes 1 and loads scene 2.
                if (!GameController.isFinnalMission()) {
                    GameController.setCareerLevel(GameController.getCareerLevel() - 1);
                }
                if (GameController.getCareerLevel() < 2) {
                    MonoInstance<UISwitcher>.instance.loadScene(2);
                } else {
                    GameController.loadCarportScene();
                }
            } else if (bt == UIGameComplete.instance.uiGetter.btNext) {
                GameController.loadMenuScene();
            }else if(bt == UIGameComplete.instance.uiGetter.btLottery) {
                // The lottery path turns off the owner's fog before switching to the lottery UI,
                // and calls freeRotate only when the current mission has no free lottery.
                owner.enableFog(false);
                if (!GameController.hasCurrentMissionFreeLottery()) {
                    UILottery.instance.freeRotate();
                }
                MonoInstance<UISwitcher>.instance.changeUI(UILottery.instance);
            }
        }
        // Checked apart from the complete screen, so a click is tested against whichever result
        // screen has its uiGetter set.
        if (UIGameFailed.instance.uiGetter != null) {
            if (bt == UIGameFailed.instance.uiGetter.btExit) {
                GameController.loadMenuScene();
            } else if (bt == UIGameFailed.instance.uiGetter.btContinue) {
                owner.continueGame();
            } else if (bt == UIGameFailed.instance.uiGetter.btRestart) {
                GameController.loadCarportScene();
            }
        }
    }
    public override bool onBackPress(H_GameStateController owner) {
        
        return true;
    }
    public override void update(H_GameStateController owner, float deltaTime) {
        // A tap can skip the result animation only on a passed level, while hasResultAnimOver is
        // false and no UI transition is running.
        if (owner.hasPassedThisLevel && !owner.hasResultAnimOver && !MonoInstance<UISwitcher>.instance.isUIChanging) {
            bool hasTapped = false;
            // A tap needs both halves: on Android the first touch must begin and later end or be
            // cancelled; elsewhere the left mouse button must go down and then come up.
            if (Application.platform == RuntimePlatform.Android) {
                if (Input.touchCount > 0) {
                    if (Input.GetTouch(0).phase == TouchPhase.Began) {
                        hasTouchEnter = true;
                    } else if (hasTouchEnter) {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
                            hasTapped = true;
                        }
                    }
                }
            }else {
                if (Input.GetMouseButtonDown(0)) {
                    hasTouchEnter = true;
                }
                if (Input.GetMouseButtonUp(0)) {
                    if (hasTouchEnter) {
                        hasTapped = true;
                    }
                }
            }
            // A tap jumps the complete screen to its final result and marks the animation done, so
            // later taps are ignored. It also lets UI widgets take input again and shows the
            // unlock hint.
            if (hasTapped) {
                UIGameComplete.instance.forceShowResult();
                owner.hasResultAnimOver = true;
                UIWidget.isAllIgnoreInput = false;
                MonoInstance<TutorialController>.instance.onGameComplete();
                UIGameComplete.instance.showUnlockHint(GameController.endGameUnlockHint);
            }
        }
    }
}
