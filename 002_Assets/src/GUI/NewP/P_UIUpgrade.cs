/*
 * Runs the garage screen for one category, car, gun or rocket: it binds that category's shared
 * price, lock, level and ownership arrays, derives LOCKED, UNLOCKED_NOT_BOUGHT or BOUGHT for the
 * selected item, and shows the lock button, buy panel or property bar to match. Previous and Next
 * change the index and start exit clips. Update then runs a half-second hide phase, swaps model
 * and widgets, and runs a half-second show phase before navigation is accepted again. Confirm
 * dialogs route their buttons back into onButtonClick, which deducts GameData.money and writes
 * into the shared arrays. setUpgradeType must run before show, because the view methods read the
 * arrays it binds.
 */
using UnityEngine;

public class P_UIUpgrade : UIBase {
	
	/// <summary>
	/// Length in seconds of each transition phase in Update, and the delay before the deferred
	/// base.hide call.
	/// </summary>
	private const float swichHideTime = 0.5f;
	private const int WEAPON_PROPERTY_AMOUNTS = 4;
	private const int CAR_PROPERTY_AMOUNTS = 4;
	
	public enum State{
		LOCKED,
		UNLOCKED_NOT_BOUGHT,
		BOUGHT,
	}
	
	public enum SwitchState{
		NULL,
		SWITCH_HIDE,
		SWITCH_SHOW,
	}
	
	public enum UIUpgradeType{
		CAR,
		GUN,
		ROCKET,
	}
	
	/// <summary>
	/// Derived by refreshState from ownership and mission progress. hideStateView reads it before
	/// it is recomputed, so the exit clips match the outgoing item.
	/// </summary>
	public State state = State.BOUGHT;
	/// <summary>
	/// NULL means idle. Previous and Next are ignored unless it is NULL.
	/// </summary>
	public SwitchState switchState;
	/// <summary>
	/// Seconds spent in the current transition phase; it is reset to zero when each phase ends.
	/// </summary>
	private float timeFlag;
	
	
	// UI
	public UIUpgradeType upgradeType = UIUpgradeType.CAR;
	/// <summary>
	/// Number of upgrade buttons that onButtonClick checks; set by setUpgradeType.
	/// </summary>
	private int currentUpgradePropertyCount;
	public P_UIUpgradeGetter uiGetter;	
	/// <summary>
	/// Visible slot of the upgrade button last pressed, not a property column; propertyIndexList
	/// maps the slot to its column.
	/// </summary>
	private int currentUpgradeIndex;
	/// <summary>
	/// Price awaiting confirmation. It is set when a dialog opens and charged when that dialog is
	/// confirmed.
	/// </summary>
	private int currentMoneyNeed;
	/// <summary>
	/// Item index at the time setUpgradeType ran. checkSelectResult returns the model to this index
	/// if the item on display is not owned.
	/// </summary>
	public int enterTypeIndex;
	/// <summary>
	/// This field and the arrays below refer to the GameData and GameController arrays bound in
	/// setUpgradeType. Writes through them, such as marking an item bought or raising a level,
	/// therefore change the shared data.
	/// </summary>
	private bool[] boughtList;
	private int currentSubType;
	private int[] priceList;
	private int[] priceExtraList;
	private int[] missionLockList;
	private string[] nameList;
	/// <summary>
	/// Indexed [item, current level, property column]: the price of raising that column from that
	/// level.
	/// </summary>
	private int[,,] upgradPriceList;
	/// <summary>
	/// Indexed [item, property column]; levels are capped at 5.
	/// </summary>
	private int[,] levelList;
	/// <summary>
	/// When false, the next Buy click charges at once and then sets this back to true.
	/// </summary>
	public bool isBuyShowSureDialog = true;
	
	// View 
	
	private int[] propertyIndexList = new int[4];
	

	public static P_UIUpgrade instance;
	
	// Use this for initialization

    protected void Awake() {
		// A second instance only logs a warning and leaves the first one as instance.
		if (instance != null && instance != this) {
			Debug.LogWarning(instance.name + " instance should be singleton!");
			return;
		}
		instance = this;
		state = State.BOUGHT;
	}
	
	protected void OnDestroy() {
		instance = null;
	}
	
	protected override MonoBehaviour internalGetUIGetter ()
	{
		return uiGetter;
	}
	
	protected override void internalSetUIGetterNull ()
	{
		uiGetter = null;
	}
	

	protected override void internalCreateUI() {
		GameObject go = creator.createUI(transform, prefabName);
		if (go != null) {
			uiGetter = go.GetComponent<P_UIUpgradeGetter>();
		}
	}
	
	public override void show() {
		base.show();
		// Starting in the show phase blocks Previous and Next until Update has counted half a
		// second.
		switchState = SwitchState.SWITCH_SHOW;
		showStateView();
		MonoInstance<TutorialController>.instance.onRocketViewEnter();
		// The star panel is refreshed only for rockets, and only once the first rocket is owned;
		// every other case hides the description object.
		if (upgradeType == UIUpgradeType.ROCKET && GameData.boughtRocketList[0]) {
			refreshStars (currentSubType);
		} else {
			uiGetter.ojDescribe.SetActiveRecursively(false);
		}
	}
	
	public override void hide() {
		
		
		// Exit clips start now. base.hide runs half a second later through Invoke, so the clips
		// can finish.
		hideStateView();
		uiGetter.btUnlock.gameObject.active = false;
		
		//在车房中，不显示任何底盘
		if (MonoInstance<UISwitcher>.instance.getCurrentUI(false) == P_UICarport.instance) {
			MonoInstance<P_GameStateController>.instance.hideCurrentFeature();
		}
		GameData.saveAllData();
		Invoke("doHide", swichHideTime);
	}
	
	private void doHide() {
		base.hide();
	}
	
	// Update is called once per frame
	void Update () {
		switch (switchState) {
		case SwitchState.NULL:
			break;
			
		case SwitchState.SWITCH_HIDE:
			// Each phase ends on the first frame where the accumulated time exceeds 0.5 s. At 60
			// fps that is around the 31st frame, so a full switch takes just over one second.
			timeFlag += Time.deltaTime;
			if (timeFlag > swichHideTime) {

				// Keeps the outgoing state. If switchTo changes it, the old state's widgets are
				// turned off before the new view is shown.
				State pState = state;
				switchTo();
				if (pState != state) {
					
					switch (pState) {
					case State.LOCKED:
						uiGetter.btUnlock.gameObject.active = false;
						break;
					case State.UNLOCKED_NOT_BOUGHT:
						uiGetter.ojBuy.SetActiveRecursively(false);
						break;
					case State.BOUGHT:
						uiGetter.ojPropertyBar.SetActiveRecursively(false);
						break;
					}
					
				}
				
				// Entry clips start only after the model switch, and the show phase then holds
				// input for another half second.
				showStateView();
				timeFlag = 0.0f;
				switchState = SwitchState.SWITCH_SHOW;
			}
			break;
			
		case SwitchState.SWITCH_SHOW:
			timeFlag += Time.deltaTime;
			if (timeFlag > swichHideTime) {
				timeFlag = 0.0f;
				switchState = SwitchState.NULL;
			}
			break;
		}

	}
	
	public override void onButtonClick (MyButton bt)
	{
		base.onButtonClick (bt);
		
		//升级各条属性的按钮
		for (int i = 0; i < currentUpgradePropertyCount; ++i) {
		
			// The first matching row stores its visible slot and opens the upgrade confirmation.
			// Returning here skips all the checks below.
			if (bt == uiGetter.btUpgradeList[i]) {
				currentUpgradeIndex = i;
				showSureDialog();
				return;
			}	
		}
		
		if (bt == uiGetter.btLast) {
			// The index changes first, but hideStateView still reads the old state, because state
			// is only recomputed in Update's switchTo.
			if (switchState == SwitchState.NULL) {
				toLastIndex();
				switchState = SwitchState.SWITCH_HIDE;
				hideStateView();
			}
		} else if (bt == uiGetter.btNext) {
			if (switchState == SwitchState.NULL) {
				toNextIndex();
				switchState = SwitchState.SWITCH_HIDE;
				hideStateView();
			}
		} else if (bt == uiGetter.btUnlock) {
			if (switchState == SwitchState.NULL) {
				
				showSureUnlockBuyDialog();
				
			}
		} else if (bt == uiGetter.btBuy) {
			
			if (isBuyShowSureDialog) {
				showSureDialog();
			}
			else {
				// Charges the base price from priceList and marks the item owned in the shared
				// list. The switch transition then recomputes the state as BOUGHT, so the buy
				// panel gives way to the property bar.
				currentMoneyNeed = priceList[currentSubType];
				
				GameData.money -= currentMoneyNeed;
				UIHead.instance.refreshMoney(GameData.money);
				boughtList[currentSubType] = true;
				
				switchState = SwitchState.SWITCH_HIDE;
				hideStateView();
				
				MonoInstance<AudioController>.instance.play(AudioType.UPGRADE);
				
				// Restores the default so that the following purchase asks for confirmation.
				isBuyShowSureDialog = true;
				
				logBuyEvent();
				
			}
			
			
		}  
		
		//解锁购买面板
		if (P_UIUnlockBuyDialog.instance.uiGetter != null) {
			// Clicks from the unlock dialog arrive here because showSureUnlockBuyDialog passes
			// onButtonClick as its callback.
			if ( bt == P_UIUnlockBuyDialog.instance.uiGetter.btLater) {
				MonoInstance<UISwitcher>.instance.backToLastUI();
			} else if (bt == P_UIUnlockBuyDialog.instance.uiGetter.btUnlock_Buy) {
				
			
				// Here currentMoneyNeed is the base price plus the locked extra, set in
				// showSureUnlockBuyDialog. If money is short, nothing is charged and the store
				// opens as a dialog.
				if (GameData.money >= currentMoneyNeed) {
					GameData.money -= currentMoneyNeed;
					UIHead.instance.refreshMoney(GameData.money);
					boughtList[currentSubType] = true;
					
					switchState = SwitchState.SWITCH_HIDE;
					hideStateView();
					
					MonoInstance<UISwitcher>.instance.backToLastUI();
					MonoInstance<AudioController>.instance.play(AudioType.UPGRADE);
					
					logBuyEvent();
				} else {
					//金钱不足
					UIStore.instance.refreshMoney(GameData.money);
					UIStore.instance.isDialog = true;
					MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
				}
			}
			
		}
		
		
		
		//购买与升级确认面板
		if (bt == UISureDialog.instance.uiGetter.btOk) {
			// For an owned item, OK confirms an upgrade. upgradeItem either charges and raises the
			// level, or returns false with money untouched, in which case the store opens.
			if (state == State.BOUGHT) {
				if (upgradeItem (currentUpgradeIndex)) {
					MonoInstance<UISwitcher>.instance.backToLastUI();
				} else {
					UIStore.instance.refreshMoney(GameData.money);
					UIStore.instance.isDialog = true;	
					MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
				}
			} else if (state == State.UNLOCKED_NOT_BOUGHT) {
				// For an unlocked item, OK confirms a purchase at the base price set in
				// showSureDialog. The transition then swaps the buy panel for the property bar.
				if (GameData.money >= currentMoneyNeed) {
					GameData.money -= currentMoneyNeed;
					UIHead.instance.refreshMoney(GameData.money);
					boughtList[currentSubType] = true;
					
					switchState = SwitchState.SWITCH_HIDE;
					hideStateView();
					
					MonoInstance<UISwitcher>.instance.backToLastUI();
					MonoInstance<AudioController>.instance.play(AudioType.UPGRADE);
					
					logBuyEvent();
				} else {
					//金钱不足
					UIStore.instance.refreshMoney(GameData.money);
					UIStore.instance.isDialog = true;	
					MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
				}
			}
		} else if (bt == UISureDialog.instance.uiGetter.btCancel) {
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
	
	}
	
	//当解锁的时候弹出的面板
	private void showSureUnlockBuyDialog() {
		// The +1 matches refreshState's strict comparison. With a lock value of 2, the item
		// unlocks once getUnlockedMission() reaches 3, and 3 is the number passed to the dialog.
		int unlockIndex = missionLockList[currentSubType] + 1;
		int price = priceList[currentSubType];
		int priceExtra = priceExtraList[currentSubType];
		// Unlocking early costs the base price plus the extra, for example 3000 + 2000 = 5000. The
		// base price is also passed on its own.
		currentMoneyNeed = price + priceExtra;
		
		P_UIUnlockBuyDialog.instance.showDialog(unlockIndex, currentMoneyNeed, price,
			new MyButton.ButtonEvent(onButtonClick));

	}
	
	public void checkSelectResult() {
		refreshState();
		// An item not owned sends the switcher back to enterTypeIndex without the feature move and
		// leaves the GameController selection unchanged. An owned item becomes the selected car,
		// gun or rocket.
		if (state != State.BOUGHT) {
			MonoInstance<P_GameStateController>.instance.curerntSwitcher.toIndex(enterTypeIndex, false);
		} else if (upgradeType == UIUpgradeType.CAR) {
			GameController.carType = currentSubType;
		} else if (upgradeType == UIUpgradeType.GUN) {
			GameController.gunType = currentSubType;
		} else {
			GameController.rocketType = currentSubType;
		}
	}
	
	private void showSureDialog() {
		if (state == State.BOUGHT) {
			// Maps the pressed slot to its property column, then reads that column's level. For
			// example, slot 1 mapped to column 2 at level 3 is priced at upgradPriceList[item, 3,
			// 2]. At level 5 no dialog opens.
			int index = propertyIndexList[currentUpgradeIndex];
			int level = levelList[currentSubType, index];
			if ( level < 5) {
				currentMoneyNeed = upgradPriceList[currentSubType, level, index];
				UISureDialog.instance.isAddToUIStack = false;
				
				
					UISureDialog.instance.showSureDialog(currentMoneyNeed + " Upgrade?",new MyButton.ButtonEvent(onButtonClick), true);
				
			}
		} else if (state == State.UNLOCKED_NOT_BOUGHT) {
			// Buying an unlocked item here costs only the base price; the locked extra applies
			// only through showSureUnlockBuyDialog.
			currentMoneyNeed = priceList[currentSubType];
			UISureDialog.instance.isAddToUIStack = false;
			
				UISureDialog.instance.showSureDialog("Sure to Buy?",new MyButton.ButtonEvent(onButtonClick), true);
		}
	
	}

	
	public void setUpgradeType(UIUpgradeType type) {	
		upgradeType = type;
		if (upgradeType == UIUpgradeType.CAR) {
			currentUpgradePropertyCount = CAR_PROPERTY_AMOUNTS;
		} else {
			currentUpgradePropertyCount = WEAPON_PROPERTY_AMOUNTS;
		}
		
		switch (upgradeType) {
		case UIUpgradeType.CAR:
			boughtList = GameData.boughtCarList;
			currentSubType = GameController.carType;
			priceList = GameController.carPriceList;
			priceExtraList = GameController.carPriceList_LockedExtra;
			missionLockList = GameController.carMissionLockList;
			nameList = GameController.carNameList;
			upgradPriceList = GameController.carUpgradePriceList;
			levelList = GameController.carLevelList;
			break;
		case UIUpgradeType.GUN:
			boughtList = GameData.boughtGunList;
			currentSubType = GameController.gunType;
			priceList = GameController.gunPriceList;
			priceExtraList = GameController.gunPriceList_LockedExtra;
			missionLockList = GameController.gunMissionLockList;
			nameList = GameController.gunNameList;
			upgradPriceList = GameController.gunUpgradePriceList;
			levelList = GameController.gunLevelList;
			break;
		case UIUpgradeType.ROCKET:
			boughtList = GameData.boughtRocketList;
			currentSubType = GameController.rocketType;
			priceList = GameController.rocketPriceList;
			priceExtraList = GameController.rocketPriceList_LockedExtra;
			missionLockList = GameController.rocketMissionLockList;
			nameList = GameController.rocketNameList;
			upgradPriceList = GameController.rocketUpgradePriceList;
			levelList = GameController.rocketLevelList;
			break;
		}
		// Remembered so that checkSelectResult can restore the model shown on entry.
		enterTypeIndex = currentSubType;
		refreshState ();
	}
	
	private void refreshState() {
		// Ownership wins over progress. Otherwise the item is unlocked only when
		// getUnlockedMission() exceeds its lock value: with lock 2, progress 3 gives
		// UNLOCKED_NOT_BOUGHT and progress 2 gives LOCKED.
		if (boughtList[currentSubType]) {
			state = State.BOUGHT;
		} else if (GameController.getUnlockedMission() > missionLockList[currentSubType]) {
			state = State.UNLOCKED_NOT_BOUGHT;
		} else {
			state = State.LOCKED;
		}
	}
	
	private void startShowBuy() {
		uiGetter.ojBuy.SetActiveRecursively(true);
		// The button, price and backdrop start fully transparent before the show clip plays.
		uiGetter.btBuy.setAlpha(0.0f);
		uiGetter.txtPrice.setAlpha(0.0f);
		uiGetter.imgBuyBack.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
		uiGetter.ojBuy.animation.Play("ui_carport_buy_show");
		
	}
	
	private void startHideBuy() {
		uiGetter.ojBuy.animation.Play("ui_carport_buy_hide");
	}
	
	private void startShowPropertyBar() {
		uiGetter.ojPropertyBar.SetActiveRecursively(true);
		uiGetter.ojPropertyBar.transform.localPosition = new Vector3(0.0f, -0.25f, 0.0f);
		uiGetter.ojPropertyBar.animation.Play("ui_carport_propertybar_move_in");
	}
	
	private void startHidePropertyBar() {
		uiGetter.ojPropertyBar.animation.Play("ui_carport_propertybar_move_out");
	}
	
	private void startShowLock() {
		uiGetter.btUnlock.gameObject.active = true;
	}
	
	private void startHideLock() {
		uiGetter.btUnlock.gameObject.active = false;
	}
	
	public void startShowName() {
		uiGetter.ojName.transform.position = new Vector3(0.0f, 0.35f, 0.0f);
		uiGetter.ojName.animation.Play("ui_carport_name_in");
	}
	
	public void startHideName() {
		uiGetter.ojName.animation.Play("ui_carport_name_out");
	}
	
	private void hideStateView() {
		// Only starts exit clips; the widgets stay active until Update or showStateView turns them
		// off. LOCKED has no exit clip, so its unlock button stays visible through the hide phase.
		switch (state) {
		case State.LOCKED:
			break;
			
		case State.UNLOCKED_NOT_BOUGHT:
			startHideBuy();
			break;
		
		case State.BOUGHT:
			startHidePropertyBar();
			break;
		}
		
		startHideName();
	}
	
	private void showStateView() {
		
		// Each case turns off the other states' widgets before starting its own, so only one of
		// lock button, buy panel and property bar remains.
		switch (state) {
		case State.LOCKED:
			uiGetter.ojPropertyBar.SetActiveRecursively(false);
			uiGetter.ojBuy.SetActiveRecursively(false);
			startShowLock();
			break;
			
		case State.UNLOCKED_NOT_BOUGHT:

			uiGetter.ojPropertyBar.SetActiveRecursively(false);
			uiGetter.btUnlock.gameObject.active = false;
			
			startShowBuy();
			
			uiGetter.txtPrice.text = priceList[currentSubType].ToString();
			break;
			
		case State.BOUGHT:
			
			uiGetter.ojBuy.SetActiveRecursively(false);
			startShowPropertyBar();
			
			uiGetter.btUnlock.gameObject.active = false;
			refreshPropertyBar();
			break;
		}
		
		startShowName();
		uiGetter.txtName.text = nameList[currentSubType];
		
	}
	
	private void switchTo() {
		// Moves the 3D switcher when one is set, then recomputes the state for the new index.
		if (MonoInstance<P_GameStateController>.instance.curerntSwitcher != null) {
			MonoInstance<P_GameStateController>.instance.curerntSwitcher.toIndex(currentSubType, true);
		}
		
		refreshState();
		
		if (upgradeType == UIUpgradeType.ROCKET) {
			refreshStars (currentSubType);
		}
	}
	
	private void toLastIndex() {
		// Wraps around. With five items, index 0 goes to (0 - 1 + 5) % 5 = 4, and toNextIndex
		// takes 4 back to 0.
		currentSubType = (currentSubType - 1 + boughtList.Length) % boughtList.Length;
	}
	
	private void toNextIndex() {
		currentSubType = (currentSubType + 1) % boughtList.Length;
	}
	
	public bool upgradeItem(int index) {
		// Fails before any change when the stored price exceeds the balance, so the caller can
		// open the store.
		if (currentMoneyNeed > GameData.money) {
			return false;
		}
		
		GameData.money -= currentMoneyNeed;
		UIHead.instance.refreshMoney(GameData.money);
		
		// index is a visible slot; propertyIndexList turns it into the property column. The level
		// stays capped at 5.
		int trueIndex = propertyIndexList[index];
		
		if (levelList != null && levelList[currentSubType, trueIndex] < 5) {
			++levelList[currentSubType, trueIndex];
		}
		
		refreshPropertyBar();
		
		//播放升级声音
		
		MonoInstance<AudioController>.instance.play(AudioType.UPGRADE);
		
		return true;
	}
	
	public void refreshPropertyBar() {
		// Skips all work while the getter's root object is inactive.
		if (!uiGetter.gameObject.active) {
			return;
		}
		
		switch (upgradeType) {
		case UIUpgradeType.CAR:
			refreshCarUpgradeView();
			break;
		case UIUpgradeType.GUN:
			refreshGunUpgradeView();
			break;
		case UIUpgradeType.ROCKET:
			refreshRocketUpgradeView();
			break;
		}
	}
	
	private void refreshCarUpgradeView() {
		refreshItemView(uiGetter.upgradeItems[0], "Durability", GameController.carLevelList[currentSubType, 0]);
		refreshItemView(uiGetter.upgradeItems[1], "Gravity", GameController.carLevelList[currentSubType, 1]);
		refreshItemView(uiGetter.upgradeItems[2], "Alerter", GameController.carLevelList[currentSubType, 2]);
		// This row shows the car index plus one as its level, so car 0 fills one fifth of the bar.
		// Its button is always disabled below.
		refreshItemView(uiGetter.upgradeItems[3], "Nitro Cap.", currentSubType + 1);	
		
		// Only slots 0 to 2 are mapped. Slot 3 keeps whatever mapping an earlier refresh left,
		// since its button is disabled.
		propertyIndexList[0] = 0;
		propertyIndexList[1] = 1;
		propertyIndexList[2] = 2;
		
		bool isUpgradeNotFull = false;
		isUpgradeNotFull = GameController.carLevelList[currentSubType, 0] >= 5 ? false : true;
		
		// setIsUpgraded(true) enables the button, so rows below level 5 can be upgraded.
		uiGetter.upgradeItems[0].setIsUpgraded(isUpgradeNotFull);
		
		isUpgradeNotFull = GameController.carLevelList[currentSubType, 1] >= 5 ? false : true;
		uiGetter.upgradeItems[1].setIsUpgraded(isUpgradeNotFull);
		
		isUpgradeNotFull = GameController.carLevelList[currentSubType, 2] >= 5 ? false : true;
		uiGetter.upgradeItems[2].setIsUpgraded(isUpgradeNotFull);
		
		uiGetter.upgradeItems[3].setIsUpgraded(false);
	}
	
	private void refreshGunUpgradeView() {
		refreshWeaponUpgradeView(GameController.getGunProperty(currentSubType), levelList, currentSubType);
	}
	
	private void refreshRocketUpgradeView() {
		refreshWeaponUpgradeView(GameController.getRocketProperty(currentSubType), levelList, currentSubType);
	}
	
	private void refreshWeaponUpgradeView(WeaponProperty property, int[,] levelList,  int type) {
		if (GameController.isLog) {
			Debug.Log(property);
		}
		// Fills slots in order for each property above 0.01 and records its column in
		// propertyIndexList. For example, amounts, damage, rate and accuracy map slots 0 to 3 to
		// columns 0, 2, 5 and 6. No more than four properties may qualify, since there are four
		// slots.
		int index = -1;
		
		if (property.amounts > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Ammo Cap.", levelList[type, 0]);
			propertyIndexList[index] = 0;
		}
		
		if (property.magazineSize > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Mag.Size", levelList[type, 1]);
			propertyIndexList[index] = 1;
		}
		
		if (property.damage > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Power", levelList[type, 2]);
			propertyIndexList[index] = 2;
		}
		
		if (property.damgeRadius > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Dmg.Radius", levelList[type, 3]);
			propertyIndexList[index] = 3;
		}
		
		if (property.attackRange > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Atk.Range", levelList[type, 4]);
			propertyIndexList[index] = 4;			
		}
		
		if (property.rate > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Fire Rate", levelList[type, 5]);
			propertyIndexList[index] = 5;
		}
		
		if (property.accuracy > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Accuracy", levelList[type, 6]);
			propertyIndexList[index] = 6; 
		}
		
		if (property.controlTime > 0.01f) {
			++index;
			refreshItemView(uiGetter.upgradeItems[index], "Ctrl.Time", levelList[type, 7]);
			propertyIndexList[index] = 7;
		}
		
		// Runs over all four slots, so a slot not filled in this pass is judged by the column it
		// was mapped to before.
		for (int i = 0; i < propertyIndexList.Length; ++i) {
			if (levelList[type, propertyIndexList[i]] >= 5) {
				uiGetter.upgradeItems[i].setIsUpgraded(false);
			} else {
				uiGetter.upgradeItems[i].setIsUpgraded(true);
			}
		}
	}
	
	private void refreshItemView(P_UIUpgradeItem item, string name, int upgradeLevel) {
		item.setName(name);
		item.refreshLevelProgress(upgradeLevel);
	}
	
	private void refreshStars(int index) {
		// A star image is enabled when its position is below the count: with three power stars and
		// five images, images 0 to 2 are lit.
		int countPower = GameController.rocketPowerStars[index];
		int countRange = GameController.rocketRangeStars[index];
		
		for (int i = 0; i < uiGetter.imgStarsPower.Length; ++i) {
			uiGetter.imgStarsPower[i].enabled = i < countPower;
		}
		
		for (int i = 0; i < uiGetter.imgStarsRange.Length; ++i) {
			uiGetter.imgStarsRange[i].enabled = i < countRange;
		}
		
	}

	/// <summary>
	/// Reports the purchase of the current item to the Platform hook for its category.
	/// </summary>
	private void logBuyEvent() {
		if (upgradeType == UIUpgradeType.CAR) {
			Platform.flurryEvent_onBuyCar(currentSubType);
		} else if (upgradeType == UIUpgradeType.GUN) {
			Platform.flurryEvent_onBuyGun(currentSubType);
		} else {
			Platform.flurryEvent_onBuyRocket(currentSubType);
		}
	}
}
