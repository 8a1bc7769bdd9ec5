/*
 * Handles input while a highway run is live. The left and right buttons hold steering flags on the
 * car, and clicks pause, use or buy a speed-up, use a health bag or start the gun. The speed-up
 * purchase dialog opens with no state change, only pausing the game on the owner, so its OK and
 * Cancel buttons are handled here too. Back presses close whichever overlay is on top before they
 * fall through to pausing.
 */
using UnityEngine;

public class H_GameStatePlaying : State<H_GameStateController> {
    private int countTouch;
    private float preTouchTime;

    private static H_GameStatePlaying instance;
    private H_GameStatePlaying() {
    }
    public static H_GameStatePlaying getInstance() {
        if (instance == null) {
            instance = new H_GameStatePlaying();
        }
        return instance;
    }



    public override void enter(H_GameStateController owner) {
        // Both steering flags are cleared on every entry, so a button still held when the run was
        // paused does not keep steering after resuming.
        countTouch = 0;
        MonoInstance<H_Car>.instance.isLeftBtDown = false;
        MonoInstance<H_Car>.instance.isRightBtDown = false;
    }
    public override void onMessage(H_GameStateController owner, Telegram telegram) {
    }





    public override void onButtonDown(H_GameStateController owner, MyButton bt) {
        // Steering lasts from onButtonDown to onButtonUp rather than acting on click.
        if (bt == H_UIPlaying.instance.uiGetter.btLeft) {
            MonoInstance<H_Car>.instance.isLeftBtDown = true;
        } else if (bt == H_UIPlaying.instance.uiGetter.btRight) {
            MonoInstance<H_Car>.instance.isRightBtDown = true;
        }
        
    }
    public override void onButtonUp(H_GameStateController owner, MyButton bt) {
        if (bt == H_UIPlaying.instance.uiGetter.btLeft) {
            MonoInstance<H_Car>.instance.isLeftBtDown = false;
        } else if (bt == H_UIPlaying.instance.uiGetter.btRight) {
            MonoInstance<H_Car>.instance.isRightBtDown = false;
        }
    }
   
    public override void onButtonClick(H_GameStateController owner, MyButton bt) {
        if (bt == H_UIPlaying.instance.uiGetter.btPause) {
            owner.stateMachine.changeState(H_GameStatePause.getInstance());
            MonoInstance<UISwitcher>.instance.changeUI(UIPause.instance);
        } else if (bt == H_UIPlaying.instance.uiGetter.btSpeedUp) {
            // A stored speed-up is used at once. With none left, the purchase dialog opens and the
            // game stays paused until OK or Cancel.
            if (MonoInstance<H_Car>.instance.canSpeedUp()) {
                if (MonoInstance<H_Car>.instance.currentSpeedUp > 0) {
                    MonoInstance<H_Car>.instance.speedUp();
                } else {
                    owner.showSpeedUpPurcaseSure();
                    owner.pauseGame();
                }
            }
        } else if (bt == H_UIPlaying.instance.uiGetter.btHealthAdd) {
            // A bag is spent only if the car is damaged; with no bags the item store dialog opens
            // instead.
            if (GameData.healthBags >= 1) {
                if (MonoInstance<H_Car>.instance.hasDamaged()) {
                    GameData.healthBags--;
                    // The count shown adds the bags picked up this run, which the game over state
                    // banks later: with 2 stored and 1 picked up, the use leaves GameData at 1 and
                    // shows 2.
                    H_UIPlaying.instance.refreshHealthBagNum(GameData.healthBags+owner.healthBagsAdd);
                    MonoInstance<H_Car>.instance.addHealth(100);
                    MonoInstance<H_TaskSystem>.instance.onUseHealthBag();
                }
            } else {
                UIItemStoreDialog.instance.showItemDialog(ItemType.HEALTH_BAG);
            }
        } else if (bt == UISureDialog.instance.uiGetter.btOk) {
            // With enough money the price is taken, 100 is added to the car's speed-up, play
            // resumes and the dialog closes. Otherwise the store opens in dialog mode and the game
            // stays paused.
            int price = owner.getSpeedUpPrice();
            if (GameData.money >= price) {
                GameData.money -= price;
                MonoInstance<H_Car>.instance.addSpeedUp(100);
                owner.resumeGame();
                MonoInstance<UISwitcher>.instance.backToLastUI();
                owner.buySpeedUpCount++;
            }else {
                UIStore.instance.isDialog = true;
                UIStore.instance.refreshMoney(GameData.money);
                MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
            }
        } else if (bt == UISureDialog.instance.uiGetter.btCancel) {
            owner.resumeGame();
            MonoInstance<UISwitcher>.instance.backToLastUI();
        } else if (bt == H_UIPlaying.instance.uiGetter.btFire) {
            // startShoot refuses while a burst is already running, so the progress flash stops
            // only when a new burst starts.
            if (MonoInstance<H_Gun>.instance.startShoot()) {
                H_UIPlaying.instance.stopFlashProgress();
            }
        }
    }
   
    public override bool onBackPress(H_GameStateController owner) {
        // Checks go from the topmost overlay down: item store, purchase dialog, store, then pause.
        // Every path returns false.
        if (owner.isShowItemStore) {
            // The game resumes only once popping the UI has brought the playing screen back on
            // top.
            MonoInstance<UISwitcher>.instance.backToLastUI();
            if (MonoInstance<UISwitcher>.instance.getCurrentUI(true) == H_UIPlaying.instance) {
                owner.isShowItemStore = false;
                owner.resumeGame();
            }
            return false;
        }else {
            if (MonoInstance<UISwitcher>.instance.getCurrentUI(true) == UISureDialog.instance) {
                owner.resumeGame();
                MonoInstance<UISwitcher>.instance.backToLastUI();
                return false;
            } else if (MonoInstance<UISwitcher>.instance.getCurrentUI(true) == UIStore.instance) {
                MonoInstance<UISwitcher>.instance.backToLastUI();
                return false;
            }else if(owner.hasOver) {

            } else {
                owner.stateMachine.changeState(H_GameStatePause.getInstance());
                MonoInstance<UISwitcher>.instance.changeUI(UIPause.instance);
                return false;
            }
        }
        return false;
    }
    public override void onHomePress(H_GameStateController owner) {
        owner.stateMachine.changeState(H_GameStatePause.getInstance());
        MonoInstance<UISwitcher>.instance.changeUI(UIPause.instance);
    }


    public override void update(H_GameStateController owner, float deltaTime) {
        if (owner.isPauseGame) {
            return;
        }
        
    }
}
