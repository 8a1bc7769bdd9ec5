/*
 * Holds the highway run before it starts: on entry the car is stopped and disabled. The play
 * button either starts the game or, when GameController.isDirectToOver is set, ends it at once
 * through onGameOver.
 */
using UnityEngine;

public class H_GameStatePrepare : State<H_GameStateController> {
    private static H_GameStatePrepare instance;
    private H_GameStatePrepare() {
    }
    public static H_GameStatePrepare getInstance() {
        if (instance == null) {
            instance = new H_GameStatePrepare();
        }
        return instance;
    }
    public override void enter(H_GameStateController owner) {
        MonoInstance<H_Car>.instance.setSpeedZero();
        MonoInstance<H_Car>.instance.enabled = false;
    }
    public override void onMessage(H_GameStateController owner, Telegram telegram) {
    }
    public override void onButtonDown(H_GameStateController owner, MyButton bt) {
    }
    public override void onButtonUp(H_GameStateController owner, MyButton bt) {
    }
    
    public override void onButtonClick(H_GameStateController owner, MyButton bt) {
        
        if (bt == UIPrepare.instance.uiGetter.btPlay) {
           if (GameController.isDirectToOver) {

                // An endless run sent straight to the end always ends as a loss; otherwise
                // isDirectToOver_Win picks win or loss.
                if(owner.isEndless){
                    owner.onGameOver(false);
                }else if (GameController.isDirectToOver_Win) {
                    owner.onGameOver(true);
                }else {
                    owner.onGameOver(false);
                }
            } else {
                owner.startGame();
            }
        }
    }
    public override bool onBackPress(H_GameStateController owner) {
        return true;
    }
    public override void update(H_GameStateController owner, float deltaTime) {
    }
}
