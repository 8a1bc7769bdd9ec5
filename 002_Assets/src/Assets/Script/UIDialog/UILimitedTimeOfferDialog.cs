/*
 * Limited-time offer dialog that lists the current offer row of the GameController tables, one buy
 * button per item. Each button index is also the ItemType it grants. Purchases deduct
 * GameData.money, record the item in GameData.currentLimitedTimeOfferBoughtList and disable the
 * button. When every entry is bought, the countdown stops and the platform is told the offer is
 * complete. Update polls Platform for the remaining seconds and mirrors the formatted time to
 * UIMainMenu. hide saves all data only if money changed since show.
 */
using UnityEngine;

public class UILimitedTimeOfferDialog : UIDialogBase
{
	public UILimitedTimeOfferDialogGetter uiGetter;

	/// <summary>
	/// Shown on this dialog and the main menu once the offer is fully bought.
	/// </summary>
	public static string noTimeStr = "00:00:00";

	/// <summary>
	/// Money snapshot taken in show. hide compares against it to decide whether to save.
	/// </summary>
	private int moneyWhenIn;

	private int remainTimeSecondsIn;

	private bool isTimeUpdate;

	/// <summary>
	/// Last remaining-seconds value drawn. show sets it to -1 so the first Update always redraws.
	/// </summary>
	private int remainTimeFlag;

	public static UILimitedTimeOfferDialog instance;

	protected void Awake()
	{
		if (instance == null || instance == this)
		{
			instance = this;
			return;
		}
		Debug.LogWarning(instance.name + " instance should be singleton!");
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
		GameObject uiObject = creator.createUI(base.transform, prefabName);
		if (uiObject != null)
		{
			uiGetter = uiObject.GetComponent<UILimitedTimeOfferDialogGetter>();
		}
	}

	public override void onButtonClick(MyButton bt)
	{
		base.onButtonClick(bt);
		if (bt == uiGetter.btCancel)
		{
			MonoInstance<UISwitcher>.instance.backToLastUI();
			return;
		}
		// These branches receive the UISureDialog buttons, because buyItem passes onButtonClick as
		// that dialog's callback.
		if (bt == UISureDialog.instance.uiGetter.btOk)
		{
			UIStore.instance.refreshMoney(GameData.money);
			UIStore.instance.isDialog = true;
			MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
			return;
		}
		if (bt == UISureDialog.instance.uiGetter.btCancel)
		{
			MonoInstance<UISwitcher>.instance.backToLastUI();
			return;
		}
		for (int i = 0; i < uiGetter.btBuyList.Length; i++)
		{
			if (bt == uiGetter.btBuyList[i])
			{
				buyItem(i);
				break;
			}
		}
	}

	public override void enableUpdate()
	{
		base.enableUpdate();
		refreshMoney(GameData.money);
	}

	public override void show()
	{
		base.show();
		// Rows come from GameController.limitedTimeOfferIndex and columns are item positions. The
		// loop is bounded by txtPriceList, so the old-price and count label arrays must be at
		// least as long.
		for (int i = 0; i < uiGetter.txtPriceList.Length; i++)
		{
			uiGetter.txtOldPriceList[i].text = GameController.limitedTimeOfferItemPriceList_Old[GameController.limitedTimeOfferIndex, i].ToString();
			uiGetter.txtPriceList[i].text = GameController.limitedTimeOfferItemPriceList[GameController.limitedTimeOfferIndex, i].ToString();
			uiGetter.txtNumList[i].text = "x" + GameController.limitedTimeOfferItemCountList[GameController.limitedTimeOfferIndex, i];
		}
		refreshMoney(GameData.money);
		moneyWhenIn = GameData.money;
		isTimeUpdate = true;
		// Restores each button's state from the saved bought flags, so reopening shows earlier
		// purchases as "Bought".
		for (int j = 0; j < uiGetter.btBuyList.Length; j++)
		{
			if (GameData.currentLimitedTimeOfferBoughtList[j])
			{
				uiGetter.btBuyList[j].setState(ButtonState.Disable);
				uiGetter.labelBuyList[j].text = "Bought";
			}
			else
			{
				uiGetter.btBuyList[j].setState(ButtonState.Normal);
				uiGetter.labelBuyList[j].text = "Buy";
			}
		}
		remainTimeFlag = -1;
	}

	public override void hide()
	{
		base.hide();
		if (moneyWhenIn != GameData.money)
		{
			// Saving only on a money change skips a save when the player just looks at the offer.
			GameData.saveAllData();
		}
	}

	private void refreshMoney(int money)
	{
		if (uiGetter != null)
		{
			uiGetter.txtMoney.text = money.ToString();
		}
	}

	private void buyItem(int index)
	{
		int num = GameController.limitedTimeOfferItemPriceList[GameController.limitedTimeOfferIndex, index];
		if (GameData.money < num)
		{
			UISureDialog.instance.isAddToUIStack = false;
			UISureDialog.instance.showSureDialog("No cash, want more?", onButtonClick, true);
		}
		else
		{
			GameData.money -= num;
			int num2 = GameController.limitedTimeOfferItemCountList[GameController.limitedTimeOfferIndex, index];
			// The button index is cast to ItemType, so button 0 grants whatever ItemType value 0
			// is, and so on. An index matching none of the three cases is still charged and marked
			// bought.
			ItemType itemType = (ItemType)index;
			switch (itemType)
			{
			case ItemType.HEALTH_BAG:
				GameData.healthBags += num2;
				break;
			case ItemType.HAND_GRENADE:
				GameData.handGrenades += num2;
				break;
			case ItemType.LANDMINE:
				GameData.landmines += num2;
				break;
			}
			refreshMoney(GameData.money);
			if (UIHead.instance != null)
			{
				UIHead.instance.refreshMoney(GameData.money);
			}
			GameData.currentLimitedTimeOfferBoughtList[index] = true;
			uiGetter.btBuyList[index].setState(ButtonState.Disable);
			uiGetter.labelBuyList[index].text = "Bought";
			// The final purchase ends the countdown early, blanks the timers to noTimeStr and
			// reports completion to Platform.
			if (checkAllItemBought())
			{
				isTimeUpdate = false;
				uiGetter.txtTime.text = noTimeStr;
				if (UIMainMenu.instance != null)
				{
					UIMainMenu.instance.refreshTxtTime(noTimeStr);
				}
				Platform.completeCurrentTimeLimitedOffer();
			}
			MonoInstance<AudioController>.instance.play(AudioType.CLAIM_BONUS);
		}
	}

	private bool checkAllItemBought()
	{
		// Returns true for an empty list.
		for (int i = 0; i < GameData.currentLimitedTimeOfferBoughtList.Length; i++)
		{
			if (!GameData.currentLimitedTimeOfferBoughtList[i])
			{
				return false;
			}
		}
		return true;
	}

	private void Update()
	{
		if (!isTimeUpdate)
		{
			return;
		}
		// Runs every frame while isTimeUpdate is set. Zero or negative time is clamped to 0, stops
		// further polling and disables all buy buttons, including ones not yet bought.
		int num = Platform.getRemainLimitedTime();
		if (num <= 0)
		{
			num = 0;
			isTimeUpdate = false;
			for (int i = 0; i < uiGetter.btBuyList.Length; i++)
			{
				uiGetter.btBuyList[i].setState(ButtonState.Disable);
			}
		}
		// The label changes only when the whole-second value changes. The clamped 0 is still drawn
		// once, because remainTimeFlag held a different value.
		if (remainTimeFlag != num)
		{
			string text = getRemainTimeStr(num);
			uiGetter.txtTime.text = text;
			remainTimeFlag = num;
			if (UIMainMenu.instance != null)
			{
				UIMainMenu.instance.refreshTxtTime(text);
			}
		}
	}

	/// <summary>
	/// Splits seconds into zero-padded h:m:s without wrapping hours. 3725 gives "01:02:05" and
	/// 90000 gives "25:00:00".
	/// </summary>
	public string getRemainTimeStr(int remainSeconds)
	{
		int hours = remainSeconds / 3600;
		int minutes = remainSeconds % 3600 / 60;
		int seconds = remainSeconds % 60;
		return formatTime(hours) + ":" + formatTime(minutes) + ":" + formatTime(seconds);
	}

	/// <summary>
	/// Pads values below 10 with one leading zero, so 7 becomes "07".
	/// </summary>
	private string formatTime(int time)
	{
		if (time >= 10)
		{
			return time.ToString();
		}
		return "0" + time;
	}
}
