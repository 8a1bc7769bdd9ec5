/*
 * Drives the carport scene: it wires the money display, the header's back and store buttons and
 * the Escape key, and tracks which switcher (car, gun or rocket) the feature view currently
 * controls. Purchases reported through GameController.onBuyMoney add money here, and data is saved
 * whenever the application focus changes.
 */
using UnityEngine;

public class P_GameStateController : MonoInstance<P_GameStateController>
{
	public UIHead uiHead;
	public P_CarSwitcher carSwitcher;
	public P_WeaponSwitcher gunSwitcher;
	public P_WeaponSwitcher rocketSwitcher;
	/// <summary>
	/// Switcher that receives feature show and hide calls; starts on the car.
	/// </summary>
	public P_SwitcherBase curerntSwitcher;
	
	public int currentPrice;
	
	private MyButton.ButtonEvent onBtClick;
	
	public bool isCurrentUnlocked = true;
	
	public bool isLockBackButton;
	
	void Start()
	{
		isCurrentUnlocked = true;
		
		UIHead.instance.refreshMoney(GameData.money);
		
		// Purchases anywhere in the scene report money through this hook; OnDestroy clears it.
		GameController.onBuyMoney = onBuyMoney;

		curerntSwitcher = carSwitcher;

		MonoInstance<UISwitcher>.instance.initUI(P_UICarport.instance);

		onBtClick = onButtonClick;
		uiHead.registerExternalButtonEvent(onBtClick, null, null);
		
		MonoInstance<TutorialController>.instance.onCarportEnter();
	}
	void OnDestroy()
	{
		base.OnDestroy();
		
		GameController.onBuyMoney = null;
	}
	void Update()
	{
		// Escape is ignored while isLockBackButton is set.
		if (!isLockBackButton && Input.GetKeyDown(KeyCode.Escape))
		{
			if (MonoInstance<UISwitcher>.instance.getCurrentUI(true) == P_UIUpgrade.instance)
			{
				// Leaving the upgrade screen first lets it settle the current selection.
				P_UIUpgrade.instance.checkSelectResult();
			}
			// The menu scene loads only if no earlier UI can be restored and no transition is
			// running.
			if (!MonoInstance<UISwitcher>.instance.backToLastUI() && !MonoInstance<UISwitcher>.instance.isUIChanging)
			{
				if (!MonoInstance<UISwitcher>.instance.canBackTo())
				{
					GameController.loadMenuScene();
				}
			}
		}
	}
	
	void onButtonClick ( MyButton bt  )
	{
		if (bt == uiHead.uiGetter.btBack)
		{
			if (MonoInstance<UISwitcher>.instance.getCurrentUI(true) == P_UIUpgrade.instance)
			{
				P_UIUpgrade.instance.checkSelectResult();
			}
			
			if (!MonoInstance<UISwitcher>.instance.isUIChanging)
			{
				// Unlike Escape, the header back button does not call backToLastUI first.
				if (!MonoInstance<UISwitcher>.instance.canBackTo())
				{
					GameController.loadMenuScene();
				}
			}
			
		}
		else if (bt == uiHead.uiGetter.btStore)
		{
			if (MonoInstance<UISwitcher>.instance.getCurrentUI(false) != UIStore.instance)
			{
				MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
			}
		}
	}
	
	public void setSwitchType ( int type  )
	{
		// 0 selects the car, 1 the gun and 2 the rocket; any other value keeps the previous
		// switcher, which still gets onEnter.
		switch(type)
		{
		case 0:
			curerntSwitcher = carSwitcher;
			break;
		case 1:
			curerntSwitcher = gunSwitcher;
			break;
		case 2:
			curerntSwitcher = rocketSwitcher;
			break;
		}
		
		if (curerntSwitcher != null)
		{
			curerntSwitcher.onEnter();
		}
	}
	
	public void showCurrentFeature ()
	{
		if(curerntSwitcher != null)
		{
			curerntSwitcher.showFeature();
		}
	}
	public void hideCurrentFeature ()
	{
		if(curerntSwitcher != null)
		{
			curerntSwitcher.hideFeature();
		}
	}
		
	public void onBuyMoney(int _money)
	{
		GameData.money += _money;
		
		UIHead.instance.refreshMoney(GameData.money);
		MonoInstance<AudioController>.instance.play(AudioType.GET_MONEY);
	}
	
	void OnApplicationFocus(bool focus) 
	{
		// Saves on both gaining and losing focus.
		GameData.saveAllData();
	}
}
