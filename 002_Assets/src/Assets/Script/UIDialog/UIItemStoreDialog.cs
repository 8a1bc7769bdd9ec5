/*
 * Pause-time store dialog that sells one item type (health bags, hand grenades or landmines) in
 * several price tiers taken from GameController tables. showItemDialog picks the type, detects the
 * game mode from which state controller exists, opens the dialog and pauses that controller. Buy
 * clicks charge GameData.money, credit the stock and replay a "+n" hint animation. When money is
 * short, UISureDialog is shown with this dialog's onButtonClick as its callback, so the same
 * handler also receives the sure dialog's OK (open UIStore) and Cancel (close it). Cancel on the
 * store clears isShowItemStore and resumes whichever controller was paused.
 */
using UnityEngine;

public class UIItemStoreDialog : UIDialogBase
{
	public UIItemStoreDialogGetter uiGetter;

	public ItemType itemType;

	/// <summary>
	/// True when a GameStateController instance existed at showItemDialog. Otherwise every
	/// mode-specific call goes to H_GameStateController.
	/// </summary>
	private bool isGunnerMode;

	/// <summary>
	/// Last value given to refreshMoney. It is kept even before the UI exists so that showImp can
	/// display it.
	/// </summary>
	private int money;

	public static UIItemStoreDialog instance;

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
			uiGetter = uiObject.GetComponent<UIItemStoreDialogGetter>();
		}
	}

	public override void onButtonClick(MyButton bt)
	{
		base.onButtonClick(bt);
		if (bt == uiGetter.btCancel)
		{
			// The UI switch back happens before the game resumes. The mode chosen at open time
			// decides which controller is resumed.
			MonoInstance<UISwitcher>.instance.backToLastUI();
			if (isGunnerMode)
			{
				MonoInstance<GameStateController>.instance.isShowItemStore = false;
				MonoInstance<GameStateController>.instance.resumeGame();
			}
			else
			{
				MonoInstance<H_GameStateController>.instance.isShowItemStore = false;
				MonoInstance<H_GameStateController>.instance.resumeGame();
			}
			return;
		}
		// These two branches handle clicks forwarded from UISureDialog, which buyItem opens with
		// this method as its callback.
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
		// The position of the clicked button in btBuyList is the price-tier column passed to
		// buyItem.
		for (int i = 0; i < uiGetter.btBuyList.Length; i++)
		{
			if (bt == uiGetter.btBuyList[i])
			{
				buyItem(itemType, i);
				break;
			}
		}
	}

	public override void showImp()
	{
		base.showImp();
		refreshMoney(money);
		refreshItemsView();
		// Hint animations start hidden each time the dialog appears and are only activated by a
		// purchase.
		for (int i = 0; i < uiGetter.animBuyHintList.Length; i++)
		{
			uiGetter.animBuyHintList[i].gameObject.SetActiveRecursively(false);
		}
	}

	public override void hide()
	{
		for (int i = 0; i < uiGetter.animBuyHintList.Length; i++)
		{
			// Stops each "ui_item_buy_hint" clip through PlayAnimationWhenPause, the same helper
			// that buyItem uses to play it.
			PlayAnimationWhenPause.instance.stopAnimation(uiGetter.animBuyHintList[i]["ui_item_buy_hint"]);
		}
		base.hide();
	}

	private void refreshItemsView()
	{
		GUIText[] txtCountList = null;
		// Hides the icon groups of the two other types and picks the count labels for the shown
		// type. For any other type, txtCountList stays null and only prices are filled in.
		if (itemType == ItemType.HEALTH_BAG)
		{
			hideAll(uiGetter.ojHandGrenades);
			hideAll(uiGetter.ojLandmins);
			txtCountList = uiGetter.txtHealthBagNumList;
		}
		else if (itemType == ItemType.HAND_GRENADE)
		{
			hideAll(uiGetter.ojHealthBags);
			hideAll(uiGetter.ojLandmins);
			txtCountList = uiGetter.txtHandGrenadeNumList;
		}
		else if (itemType == ItemType.LANDMINE)
		{
			hideAll(uiGetter.ojHealthBags);
			hideAll(uiGetter.ojHandGrenades);
			txtCountList = uiGetter.txtLandmineNumList;
		}
		// The item type's enum value is the table row and the loop index is the tier column. For
		// example, tier 1 of the current type reads itemPriceList[(int)itemType, 1]. The count
		// label array must be at least as long as txtPriceList.
		int itemIndex = (int)itemType;
		for (int i = 0; i < uiGetter.txtPriceList.Length; i++)
		{
			uiGetter.txtPriceList[i].text = GameController.itemPriceList[itemIndex, i].ToString();
			if (txtCountList != null)
			{
				txtCountList[i].text = "x" + GameController.itemBuyCountList[itemIndex, i];
			}
		}
	}

	private void hideAll(GameObject[] ojs)
	{
		for (int i = 0; i < ojs.Length; i++)
		{
			ojs[i].SetActiveRecursively(false);
		}
	}

	public void showItemDialog(ItemType type)
	{
		itemType = type;
		// Mode is decided once per opening, by whether a GameStateController singleton is present.
		isGunnerMode = MonoInstance<GameStateController>.instance != null;
		MonoInstance<UISwitcher>.instance.changeUI(this);
		if (isGunnerMode)
		{
			MonoInstance<GameStateController>.instance.isShowItemStore = true;
			MonoInstance<GameStateController>.instance.pauseGame();
		}
		else
		{
			MonoInstance<H_GameStateController>.instance.isShowItemStore = true;
			MonoInstance<H_GameStateController>.instance.pauseGame();
			refreshMoney(GameData.money);
		}
		refreshMoney(GameData.money);
	}

	public void refreshMoney(int _money)
	{
		money = _money;
		if (uiGetter != null)
		{
			uiGetter.txtMoney.text = money.ToString();
		}
	}

	/// <summary>
	/// index2 is the tier column into itemPriceList and itemBuyCountList.
	/// </summary>
	private void buyItem(ItemType type, int index2)
	{
		int num = GameController.itemPriceList[(int)type, index2];
		if (isGunnerMode)
		{
			if (GameData.money < num)
			{
				UISureDialog.instance.isAddToUIStack = false;
				// Insufficient funds open a confirmation that, on OK, leads to UIStore through
				// onButtonClick.
				UISureDialog.instance.showSureDialog("No cash, want more?", onButtonClick, true);
			}
			else
			{
				// Example: money 1000, price 300 and count 5 leave money at 700, add 5 to the
				// stock and show "+5". The in-game label shows the stored count plus the
				// controller's per-session add.
				GameData.money -= num;
				int num2 = GameController.itemBuyCountList[(int)type, index2];
				switch (type)
				{
				case ItemType.HEALTH_BAG:
					GameData.healthBags += num2;
					UIPlaying.instance.refreshHealthBagNum(GameData.healthBags + MonoInstance<GameStateController>.instance.healthBagsAdd);
					break;
				case ItemType.HAND_GRENADE:
					GameData.handGrenades += num2;
					UIPlaying.instance.refreshHandGrenadeNum(GameData.handGrenades + MonoInstance<GameStateController>.instance.handGrenadesAdd);
					break;
				case ItemType.LANDMINE:
					GameData.landmines += num2;
					UIPlaying.instance.refreshLandmineNum(GameData.landmines + MonoInstance<GameStateController>.instance.landminesAdd);
					break;
				}
				refreshMoney(GameData.money);
				uiGetter.txtBuyHintNumList[index2].text = "+" + num2;
				uiGetter.animBuyHintList[index2].gameObject.SetActiveRecursively(true);
				// Stopping before playing restarts the hint clip from the beginning when the same
				// tier is bought again quickly.
				PlayAnimationWhenPause.instance.stopAnimation(uiGetter.animBuyHintList[index2]["ui_item_buy_hint"]);
				PlayAnimationWhenPause.instance.playAnimation(uiGetter.animBuyHintList[index2]["ui_item_buy_hint"]);
			}
		}
		else if (GameData.money < num)
		{
			UISureDialog.instance.isAddToUIStack = false;
			UISureDialog.instance.showSureDialog("No cash, want more?", onButtonClick, true);
		}
		else
		{
			// In this mode any type is charged, but only HEALTH_BAG adds to a stock count and
			// refreshes H_UIPlaying.
			GameData.money -= num;
			int num3 = GameController.itemBuyCountList[(int)type, index2];
			if (type == ItemType.HEALTH_BAG)
			{
				GameData.healthBags += num3;
				H_UIPlaying.instance.refreshHealthBagNum(GameData.healthBags + MonoInstance<H_GameStateController>.instance.healthBagsAdd);
			}
			refreshMoney(GameData.money);
			uiGetter.txtBuyHintNumList[index2].text = "+" + num3;
			uiGetter.animBuyHintList[index2].gameObject.SetActiveRecursively(true);
			PlayAnimationWhenPause.instance.stopAnimation(uiGetter.animBuyHintList[index2]["ui_item_buy_hint"]);
			PlayAnimationWhenPause.instance.playAnimation(uiGetter.animBuyHintList[index2]["ui_item_buy_hint"]);
		}
	}
}
