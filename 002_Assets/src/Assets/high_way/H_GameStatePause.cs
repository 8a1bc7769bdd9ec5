/*
 * Freezes the highway run. Entering sets Time.timeScale to 0 and disables the car; exiting
 * restores both, refreshes the car's controls and saves all data. Clicks on the pause screen
 * resume to the state machine's previous state, leave for the carport or menu scene, or open the
 * settings screen.
 */
using UnityEngine;


public class H_GameStatePause : State<H_GameStateController> {
    private static H_GameStatePause instance;
    private H_GameStatePause() {


    }
    public static H_GameStatePause getInstance() {
        if (instance == null) {
            instance = new H_GameStatePause();
        }
        return instance;
    }
    public override void enter(H_GameStateController owner) {
        // A time scale of 0 halts everything driven by deltaTime, such as the scrolling road and
        // the gun's fire timer.
        Time.timeScale = 0;
        MonoInstance<H_Car>.instance.enabled = false;
        MonoInstance<AudioController>.instance.play(AudioType.GAME_PAUSE_RESUME);
    }
    public override void exit(H_GameStateController owner) {
        Time.timeScale = 1;
        MonoInstance<H_Car>.instance.enabled = true;
        MonoInstance<H_Car>.instance.refreshCtrl();
        MonoInstance<AudioController>.instance.play(AudioType.GAME_PAUSE_RESUME);

        GameData.saveAllData();
    }
    public override void onMessage(H_GameStateController owner, Telegram telegram) {
    }
    public override void onButtonDown(H_GameStateController owner, MyButton bt) {
    }
    public override void onButtonUp(H_GameStateController owner, MyButton bt) {
    }
    
    public override void onButtonClick(H_GameStateController owner, MyButton bt) {
        if(bt == UIPause.instance.uiGetter.btResume) {
            // Resuming returns both the state machine and the UI stack to what was showing before
            // the pause.
            owner.stateMachine.backToPreState();
            MonoInstance<UISwitcher>.instance.backToLastUI();
        }else if(bt == UIPause.instance.uiGetter.btRestart) {
            // Time.timeScale is global and outlives a scene load, so it is set back to 1 before
            // leaving; the car is stopped and disabled first.
            Time.timeScale = 1;
            MonoInstance<H_Car>.instance.setSpeedZero();
            MonoInstance<H_Car>.instance.enabled = false;
            GameController.loadCarportScene();
        } else if (bt == UIPause.instance.uiGetter.btQuit) {
            Time.timeScale = 1;
            MonoInstance<H_Car>.instance.setSpeedZero();
            MonoInstance<H_Car>.instance.enabled = false;
            GameController.loadMenuScene();
        }else if (bt == UIPause.instance.uiGetter.btOption) {
            UISetting.instance.showState = UISetting.ShowState.HIGHWAY_SETTING;
            MonoInstance<UISwitcher>.instance.changeUI(UISetting.instance);
        }
    }
    public override bool onBackPress(H_GameStateController owner) {
        // Back only resumes while the pause screen itself is on top, so a back press on the
        // settings screen opened from here does not unpause.
        if (MonoInstance<UISwitcher>.instance.getCurrentUI(true) == UIPause.instance) {
            owner.stateMachine.backToPreState();
        }
        return true;
    }
    public override void update(H_GameStateController owner, float deltaTime) {
    }
}
