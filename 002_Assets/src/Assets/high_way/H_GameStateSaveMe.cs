/*
 * Offers a paid continue after the car is lost in a highway run. OK with enough money spends the
 * save-me price and calls continueGame; without enough money the store opens. Cancel, or a back
 * press with no store showing, goes to the game over state through toOver, which fills in the
 * failed screen first.
 */
using UnityEngine;

public class H_GameStateSaveMe : State<H_GameStateController> {
    private static H_GameStateSaveMe instance;
    private H_GameStateSaveMe() {
    }
    public static H_GameStateSaveMe getInstance() {
        if (instance == null) {
            instance = new H_GameStateSaveMe();
        }
        return instance;
    }
    public override void enter(H_GameStateController owner) {
    }
    public override void exit(H_GameStateController owner) {
    }
    public override void onMessage(H_GameStateController owner, Telegram telegram) {
    }
    public override void onButtonDown(H_GameStateController owner, MyButton bt) {
    }
    public override void onButtonUp(H_GameStateController owner, MyButton bt) {
    }
    
    private void toOver(H_GameStateController owner) {
        // Distance is cut to whole units for the record and the stats.
        int distance = (int)MonoInstance<H_Taximeter>.instance.distance;

        if (owner.isEndless) {
            UIGameFailed.instance.isShowDistance = false;
            UIGameFailed.instance.isShowRecord = true;
            // A record needs a strictly greater distance: with a best of 500, a run of 500 is not
            // new and 501 replaces it. The saved best is passed on after any update.
            if (distance > GameData.endless_H_max_distance) {
                GameData.endless_H_max_distance = distance;
                UIGameFailed.instance.isNewRecord = true;
            }else {
                UIGameFailed.instance.isNewRecord = false;
            }
            UIGameFailed.instance.refreshRocordDistance(distance, GameData.endless_H_max_distance);
        } else {
            UIGameFailed.instance.isShowDistance = true;
            UIGameFailed.instance.isShowRecord = false;
            // Only career runs report the exit, with false as the result flag.
            Platform.flurryEvent_onExitHighway(GameController.getCareerLevel(), false);
        }
        UIGameFailed.instance.refreshResultStat(distance, MonoInstance<H_Collector>.instance.totalKilledZombieCount, owner.moneyAdd, owner.healthBagsAdd, owner.handGrenadeAdd, owner.landmineAdd);
        // The failed screen is filled before the state change; the game over state then banks the
        // run's pickups and saves.
        owner.stateMachine.changeState(H_GameStateOver.getInstance());
        MonoInstance<UISwitcher>.instance.changeUI(UIGameFailed.instance);
    }
    public override void onButtonClick(H_GameStateController owner, MyButton bt) {
        if (bt == UISureDialog.instance.uiGetter.btCancel) {
            toOver(owner);
        }else if (bt == UISureDialog.instance.uiGetter.btOk) {
            int price = owner.getSaveMePrice();
            if (GameData.money >= price) {
                GameData.money -= price;
                owner.saveMeCount++;
                owner.continueGame();
            } else {
                // Short of money, the store opens as a dialog over this one, and a back press
                // closes it again without ending the run.
                UIStore.instance.isDialog = true;
                UIStore.instance.refreshMoney(GameData.money);
                MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
            }
        }
    }
    public override bool onBackPress(H_GameStateController owner) {
        // Back first closes the store if it is on top; only otherwise does it give up the
        // continue.
        if (MonoInstance<UISwitcher>.instance.getCurrentUI(true) == UIStore.instance) {
            MonoInstance<UISwitcher>.instance.backToLastUI();
        } else {
            toOver(owner);
        }
        return false;
    }
    public override void update(H_GameStateController owner, float deltaTime) {
    }
}
