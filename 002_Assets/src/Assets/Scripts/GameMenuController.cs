/*
 * Drives the menu scene. Start initializes GameController, registers onBuyMoney as its purchase
 * callback, and opens the menu either at once or after Platform.lanuchWaitTime. startGame builds
 * the first screen stack from GameController.mainMenuOutMode. Each frame, Escape first closes a
 * showing full-screen small panel unless the exit dialog is up. On the main menu it opens the exit
 * dialog, and on other screens it goes back one screen, except on the daily bonus screen or while
 * isLockBackButton is set.
 */
using UnityEngine;

public class GameMenuController : MonoInstance<GameMenuController>
{
	public bool isLockBackButton = false;
	// Use this for initialization
	void Start () 
	{
		GameController.init();
		
		// Invoke looks up startGame by its name string, so renaming the method stops the delayed
		// start.
		if(Platform.hasWaitFakeLoadingOver)startGame();
		else Invoke("startGame", Platform.lanuchWaitTime);
		
		GameController.onBuyMoney = onBuyMoney;
	}
	
	void Update()
	{
		
		if(Input.GetKeyDown(KeyCode.Escape) && 
			Platform.isFullScreenSmallShowing() && 
			MonoInstance<UISwitcher>.instance.getCurrentUI(true) != UIExitGameDialog.instance)
		{
			Platform.hideFullScreenSmall();
			// Returning here keeps the same Escape press from also navigating below.
			return;
		}
		
		if(MonoInstance<UISwitcher>.instance.getCurrentUI(true) == UIMainMenu.instance)
		{
			if(UIMainMenu.instance.isReadyAcceptBackButton() && 
				!isLockBackButton && 
				Input.GetKeyDown(KeyCode.Escape))
			{
				MonoInstance<UISwitcher>.instance.changeUI(UIExitGameDialog.instance);
			}
		}
		else
		{
			if(MonoInstance<UISwitcher>.instance.getCurrentUI(true) != UIDailyBonus.instance &&
				!isLockBackButton && 
				Input.GetKeyDown(KeyCode.Escape))
			{
				MonoInstance<UISwitcher>.instance.backToLastUI();
			}
		}
		
	}
	
	void startGame()
	{
		if(!Platform.hasWaitFakeLoadingOver)
		{
			Platform.disableFakeLoading();
			Platform.disableFeatureScreen();
			Platform.hasWaitFakeLoadingOver = true;
		}
		
		if(GameController.mainMenuOutMode == GameController.MainMenuOutMode.TO_MENU)
		{
			MonoInstance<UISwitcher>.instance.initUI(UIMainMenu.instance, CommonUISwitchAnimType.UP_DOWN_DOOR);
		}
		else if(GameController.mainMenuOutMode == GameController.MainMenuOutMode.TO_CHAPTER)
		{
			UISwitcher.instance.initUIWithStack(new UIBase[]{UIMainMenu.instance, UIChapter.instance}, 
												CommonUISwitchAnimType.UP_DOWN_DOOR);
		}
		else 
		{
			UISwitcher.instance.initUIWithStack(new UIBase[]{UIMainMenu.instance, UIGameMode.instance}, 
												CommonUISwitchAnimType.UP_DOWN_DOOR);
		}
		
		UIHead.instance.refreshMoney(GameData.money);
		
		MonoInstance<AudioController>.instance.play(AudioType.MENU);
		
	}
	
	public void onBuyMoney(int _money)
	{
		GameData.money += _money;
		GameData.saveAllData();
		
		UIStore.instance.refreshMoney(GameData.money);
		UIHead.instance.refreshMoney(GameData.money);

		MonoInstance<AudioController>.instance.play(AudioType.GET_MONEY);
	}
}
