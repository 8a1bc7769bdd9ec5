/*
 * Carport main menu screen: it creates its UI from a prefab, opens the upgrade screen for the car,
 * gun or rocket, starts play, and shows a badge with the count of items that are unlocked but not
 * yet bought in each category.
 */
using UnityEngine;

public class P_UICarport : UIBase 
	{
	public P_UICarportGetter uiGetter;
	
	public static P_UICarport instance;
	
	protected void Awake()
	{
		// Keeps the first instance; a later duplicate logs a warning and does not replace it.
		if (instance != null && instance != this)
		{
			Debug.LogWarning(instance.name + " instance should be singleton!");
			return;
		}
		instance = this;
	}
	
	protected void OnDestroy()
	{
		instance = null;
	}
	
	protected override MonoBehaviour internalGetUIGetter()
	{
		return uiGetter;
	}
	
	protected override void internalSetUIGetterNull()
	{
		uiGetter = null;
	}

	protected override void internalCreateUI()
	{
		GameObject uiObject = creator.createUI(transform, prefabName);
		if (uiObject != null)
		{
			uiGetter = uiObject.GetComponent<P_UICarportGetter>();
		}
	}
	
	public override void show()
	{
		base.show();
		MonoInstance<TutorialController>.instance.onCarportCanPlay();
		
		// Badge counts are recalculated each time the screen is shown.
		refreshCanBuy();
	}
	
	public override void onButtonClick(MyButton bt)
	{
		base.onButtonClick(bt);
		
		if (bt == uiGetter.btPlay)
		{
			GameController.loadNextScene();
		}
		else if (bt == uiGetter.btUpgradeCar)
		{
			// Each upgrade button sets the upgrade type, selects the matching switcher, opens its
			// feature view, then switches to the upgrade screen.
			P_UIUpgrade.instance.setUpgradeType(P_UIUpgrade.UIUpgradeType.CAR);
			
			MonoInstance<P_GameStateController>.instance.setSwitchType(0);

			MonoInstance<P_GameStateController>.instance.showCurrentFeature();

			MonoInstance<UISwitcher>.instance.changeUI(P_UIUpgrade.instance);
		}	
		else if (bt == uiGetter.btUpgradeGun)
		{
			
			P_UIUpgrade.instance.setUpgradeType(P_UIUpgrade.UIUpgradeType.GUN);
			
			MonoInstance<P_GameStateController>.instance.setSwitchType(1);

			MonoInstance<P_GameStateController>.instance.showCurrentFeature();
			
			MonoInstance<UISwitcher>.instance.changeUI(P_UIUpgrade.instance);
		}
		else if (bt == uiGetter.btUpgradeRocket)
		{
			
			P_UIUpgrade.instance.setUpgradeType(P_UIUpgrade.UIUpgradeType.ROCKET);
			
			MonoInstance<P_GameStateController>.instance.setSwitchType(2);

			MonoInstance<P_GameStateController>.instance.showCurrentFeature();
			
			MonoInstance<UISwitcher>.instance.changeUI(P_UIUpgrade.instance);
		}
	}
	
	private void refreshCanBuy()
	{
		int canBuyNum = 0;
		canBuyNum = getCanBuyNum(GameData.boughtCarList, GameController.carMissionLockList, GameData.unlockedMission);
		// With nothing to buy, the badge is hidden rather than showing 0.
		if (canBuyNum > 0)
		{
			uiGetter.txtCanBuyNum_Car.text = canBuyNum.ToString();
		}
		else 
		{
			uiGetter.ojCanBuyNum_Car.SetActiveRecursively(false);
		}
		
		canBuyNum = getCanBuyNum(GameData.boughtGunList, GameController.gunMissionLockList, GameData.unlockedMission);
		if (canBuyNum > 0)
		{
			uiGetter.txtCanBuyNum_Gun.text = canBuyNum.ToString();
		}
		else 
		{
			uiGetter.ojCanBuyNum_Gun.SetActiveRecursively(false);
		}
		
		canBuyNum = getCanBuyNum(GameData.boughtRocketList, GameController.rocketMissionLockList, GameData.unlockedMission);
		if (canBuyNum > 0)
		{
			uiGetter.txtCanBuyNum_Rocket.text = canBuyNum.ToString();
		}
		else 
		{
			uiGetter.ojCanBuyNum_Rocket.SetActiveRecursively(false);
		}
	}
	
	private static int getCanBuyNum(bool[] boughtList, int[] missionLockList, int currentUnlockMission)
	{
		int count = 0;
		
		for (int i = 0; i < boughtList.Length; i++)
		{
			// An item counts when it is not owned and its lock mission plus one is at most the
			// unlocked mission. For example, a lock of 2 counts once unlockedMission reaches 3.
			// missionLockList must be at least as long as boughtList.
			if (!boughtList[i] && ((missionLockList[i] + 1) <= currentUnlockMission))
			{
				count ++;
			}
		}
		
		return count;
	}
}
