/*
 * A singleton state for active combat. It routes HUD buttons to weapon switching, reloading,
 * health-bag use and pause, and turns back and home presses into pause or closing the item store.
 * Once the controller's hasOver is set, it ignores pause requests and buttons.
 */
using UnityEngine;
//战斗状态
public class GameStatePlaying: State<GameStateController >{
	
	private static GameStatePlaying instance;
	
	private GameStatePlaying () {}
	
	public static GameStatePlaying getInstance()
    {
        if (instance == null)
            instance = new GameStatePlaying();
        return instance;
    }
	
	public  override  void enter( GameStateController  owner)
	{
	}

	public  override  void onMessage( GameStateController  owner, Telegram telegram)
	{
		
	}

     public  override  void onHomePress(GameStateController  owner)
    {
        // Home pauses only when no item store is open and the round is not over.
        if (!owner.isShowItemStore && !owner.hasOver)
        {
            owner.stateMachine.changeState(GameStatePause.getInstance());
            UISwitcher.instance.changeUI(UIPause.instance);
        }
    }

	public  override  void onButtonDown( GameStateController  owner, MyButton  bt){
		
	}

	public  override  void onButtonUp( GameStateController owner, MyButton bt){
		
	}
	
	public  override  void onButtonClick( GameStateController owner, MyButton  bt)
	{
		// Clicks are ignored while a game-over result is pending.
		if (owner.hasOver) {
			return;
		}
		if (bt == UIPlaying.instance.uiGetter.btPause) {
			owner.stateMachine.changeState(GameStatePause.getInstance());
			UISwitcher.instance.changeUI(UIPause.instance);
		}else if (bt == UIPlaying.instance.uiGetter.btGun) {
			WeaponController.instance.switchWeapon(true);
		}else if (bt == UIPlaying.instance.uiGetter.btRocket) {
			WeaponController.instance.switchWeapon(false);
		}else if (bt == UIPlaying.instance.uiGetter.btReload) {
			WeaponController.instance.reloadAmmo();
		}else if (bt == UIPlaying.instance.uiGetter.btHealthBag) {
			// A bag is spent only if the car is damaged. Saved stock goes first, then this run's
			// pickups: stock 0 with 2 picked up leaves 1 picked up. It heals by property_health.
			// With no bags at all, the item store dialog opens instead.
			if (GameData.healthBags + owner.healthBagsAdd >= 1) {
				if (Car.instance.hasDamaged()) {
					if (GameData.healthBags >= 1) {
						GameData.healthBags --;
					}else {
						owner.healthBagsAdd --;
					}
					UIPlaying.instance.refreshHealthBagNum(GameData.healthBags + owner.healthBagsAdd);
					Car.instance.addHealth(Car.instance.property_health);
					TaskSystem.instance.onUseItem(ItemType.HEALTH_BAG);
					AudioController.instance.play(AudioType.HEALTH_BAG);
				}
			}else {
				UIItemStoreDialog.instance.showItemDialog(ItemType.HEALTH_BAG);
			}
		}
		
	}
	
	public  override  bool onBackPress( GameStateController owner)
    {
        if (owner.isShowItemStore)
        {
            UISwitcher.instance.backToLastUI();
            if (UISwitcher.instance.getCurrentUI(true) == UIPlaying.instance)
            {
                owner.isShowItemStore = false;
                owner.resumeGame();
            }
        }
        else
        {
            if (!owner.hasOver)
            {
                owner.stateMachine.changeState(GameStatePause.getInstance());
                UISwitcher.instance.changeUI(UIPause.instance);
            }
        }
        // false stops the controller from popping the UI a second time.
        return false;
    }

	public  override  void update( GameStateController owner, float deltaTime)
	{
		
	}
}
