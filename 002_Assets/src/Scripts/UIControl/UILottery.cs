/*
 * Lottery wheel screen. The RotateTable calls onTableRotateStart, which spends one spin from
 * GameData.remainRotateTableCount and locks input. It then calls onTableRotateEnd, which maps the
 * final angle to one of five sectors, credits the prize and saves. Update drives the table and
 * fades wheel brightness through shared material colors while the winner stays lit. Claim only
 * resets the view. Another spin costs 3600 money; with too little money, a sure-dialog whose
 * buttons call back into onButtonClick leads to the store.
 */
using UnityEngine;

public class UILottery : UIBase
{
	/// <summary>
	/// Fade mode read by Update: LIGHTING raises brightness to 1, DARKING lowers it to
	/// minDarkFactor, and NORMAL leaves it alone.
	/// </summary>
	private enum RotateTableViewState
	{
		NORMAL,
		LIGHTING,
		DARKING
	}

	/// <summary>
	/// NEED_ONCE means no spins remain and one must be bought. CAN_ROTATED allows a spin, ROTATING
	/// is set during a spin, and NEED_CLAIM is set after it.
	/// </summary>
	private enum State
	{
		NEED_ONCE,
		CAN_ROTATED,
		ROTATING,
		NEED_CLAIM
	}

	public UILotteryGetter uiGetter;

	public int money;

	/// <summary>
	/// Degree ranges (x, y) per sector, parallel to bonusList and bonusNumList. Entry 0 wraps past
	/// 360 and is never tested; it is the fallback when no other open range matches. Sector widths
	/// are 72, 72, 36, 72 and 108 degrees.
	/// </summary>
	private Vector2[] bonusAngleRangeList = new Vector2[]
	{
		new Vector2(328.5f, 40.5f),
		new Vector2(40.5f, 112.5f),
		new Vector2(112.5f, 148.5f),
		new Vector2(148.5f, 220.5f),
		new Vector2(220.5f, 328.5f)
	};

	/// <summary>
	/// Prize per sector, with bonusNumList sharing the index; for example, index 2 pays 8000 money
	/// and index 1 one health bag.
	/// </summary>
	public static BonusType[] bonusList = new BonusType[]
	{
		BonusType.HAND_GRENADE,
		BonusType.HEALTH_BAG,
		BonusType.MONEY,
		BonusType.LAND_MINE,
		BonusType.MONEY
	};

	public static int[] bonusNumList = new int[]
	{
		1,
		1,
		8000,
		1,
		3000
	};

	/// <summary>
	/// Brightness floor for dimmed parts. With darkSpeed at 2 per second, a fade from 1 to 0.2
	/// takes 0.4 s.
	/// </summary>
	private float minDarkFactor = 0.2f;

	private float darkSpeed = 2f;

	private float currentDarkFacotor;

	private float resultAngle;

	/// <summary>
	/// Winning sector, or -1 for none. The material helpers skip or restore this sector, so clear
	/// it only after resetCurrentResultView.
	/// </summary>
	private int resultIndex = -1;

	private UILottery.RotateTableViewState tableViewState;

	private UILottery.State state;

	/// <summary>
	/// Set after the last spin's claim so Update fades the winner out over half a second, timed by
	/// timeFlag.
	/// </summary>
	private bool isLerpCurrentResultRotateTableLight;

	private float timeFlag;

	public static UILottery instance;

	protected void Awake()
	{
		if (UILottery.instance != null && UILottery.instance != this)
		{
			Debug.LogWarning(UILottery.instance.name + " instance should be singleton!");
			return;
		}
		UILottery.instance = this;
	}

	protected void OnDestroy()
	{
		UILottery.instance = null;
	}

	protected override MonoBehaviour internalGetUIGetter()
	{
		return this.uiGetter;
	}

	protected override void internalSetUIGetterNull()
	{
		this.uiGetter = null;
	}

	protected override void internalCreateUI()
	{
		GameObject uiObject = this.creator.createUI(base.transform, this.prefabName);
		if (uiObject != null)
		{
			this.uiGetter = uiObject.GetComponent<UILotteryGetter>();
		}
	}

	protected override void onInternalUIInit()
	{
		base.onInternalUIInit();
		// Both handlers use the RotateEndEvent delegate type. The 3600 price text must match the
		// literal charged in onButtonClick.
		this.uiGetter.rotateTable.rotateEndEvent = new RotateTable.RotateEndEvent(this.onTableRotateEnd);
		this.uiGetter.rotateTable.rotateStartEvent = new RotateTable.RotateEndEvent(this.onTableRotateStart);
		this.uiGetter.txtOnceMorePrice.text = 3600.ToString();
	}

	public override void enableUpdate()
	{
		base.enableUpdate();
		this.money = GameData.money;
		this.refreshMoney(this.money);
	}

	public override void show()
	{
		base.show();
		this.money = GameData.money;
		this.refreshMoney(this.money);
		for (int i = 0; i < UILottery.bonusNumList.Length; i++)
		{
			this.uiGetter.txtBonusNum[i].text = "x" + UILottery.bonusNumList[i];
		}
		// The state is rebuilt from the remaining spin count on every show.
		if (GameData.remainRotateTableCount > 0)
		{
			this.state = UILottery.State.CAN_ROTATED;
		}
		else
		{
			this.state = UILottery.State.NEED_ONCE;
		}
		this.refreshTxtRemainCount(GameData.remainRotateTableCount);
		switch (this.state)
		{
		case UILottery.State.NEED_ONCE:
			// resetCurrentResultView runs before resultIndex is cleared because it needs the old
			// index. With -1 set, the instant dim then covers every sector.
			this.resetCurrentResultView();
			this.resultIndex = -1;
			this.isLerpCurrentResultRotateTableLight = false;
			this.setRotateTableState(false, false);
			this.uiGetter.imgWhat.gameObject.active = false;
			this.uiGetter.ojReultHolderAll.SetActiveRecursively(false);
			this.uiGetter.btClaim.setState(ButtonState.Disable);
			this.uiGetter.txtTip.enabled = true;
			MonoInstance<TutorialController>.instance.onLotteryNeedOnce();
			break;
		case UILottery.State.CAN_ROTATED:
			this.setRotateTableState(true, false);
			this.uiGetter.ojReultHolderAll.SetActiveRecursively(false);
			this.uiGetter.btOnceMore.setState(ButtonState.Disable);
			this.uiGetter.btClaim.setState(ButtonState.Disable);
			this.uiGetter.txtTip.enabled = false;
			break;
		case UILottery.State.NEED_CLAIM:
			this.setRotateTableState(false, false);
			this.uiGetter.imgWhat.gameObject.active = false;
			this.showCurrentResult(false);
			this.setCurrentResultContent();
			this.uiGetter.btOnceMore.setState(ButtonState.Disable);
			this.uiGetter.btClaim.setState(ButtonState.Normal);
			this.highlightCurrentResultView();
			this.uiGetter.rotateTable.setAngle(this.resultAngle);
			this.uiGetter.txtTip.enabled = true;
			break;
		}
		MonoInstance<TutorialController>.instance.onLotteryShow();
	}

	private void showCurrentResult(bool isSmoothShow)
	{
		// Hides every result holder first, then enables only the winner's. A smooth show plays its
		// animation and starts the number text at alpha 0.
		this.uiGetter.ojReultHolderAll.SetActiveRecursively(false);
		if (this.resultIndex < 0)
		{
			return;
		}
		this.uiGetter.ojResultHolders[this.resultIndex].SetActiveRecursively(true);
		if (isSmoothShow)
		{
			this.uiGetter.ojResultHolders[this.resultIndex].animation.Play();
			this.uiGetter.txtResultNums[this.resultIndex].GetComponent<MyText>().setAlpha(0f);
		}
	}

	public override void showImp()
	{
		base.showImp();
		if (UIHead.instance != null)
		{
			// The header gets this screen's depth plus 10 and accepts input. Physics.gravity is
			// global, so the -4 z tilt lasts until hideImp sets (0, -9.81, 0).
			UIHead.instance.setUIDepth(this.uiDepth + 10);
			UIHead.instance.showImp();
			UIHead.instance.acceptInput();
		}
		Physics.gravity = new Vector3(0f, -9.81f, -4f);
	}

	public override void hideImp()
	{
		base.hideImp();
		if (UIMainMenu.instance != null && UIHead.instance != null && UIMainMenu.instance.uiGetter.gameObject.active)
		{
			UIHead.instance.hideImp();
		}
		Physics.gravity = new Vector3(0f, -9.81f, 0f);
	}

	public override void onButtonClick(MyButton bt)
	{
		base.onButtonClick(bt);
		if (bt == this.uiGetter.btBack)
		{
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		else if (bt == this.uiGetter.btStore)
		{
			UIStore.instance.isDialog = false;
			UIStore.instance.refreshMoney(GameData.money);
			MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
		}
		else if (bt == this.uiGetter.btOnceMore)
		{
			if (GameData.money < 3600)
			{
				UISureDialog.instance.isAddToUIStack = false;
				// The sure-dialog stays off the UI stack and reports back to this method, where
				// the btOk and btCancel branches below handle it.
				UISureDialog.instance.showSureDialog("No cash, want more?", new MyButton.ButtonEvent(this.onButtonClick), true);
			}
			else
			{
				// Buys one spin: 5000 money and 0 spins become 1400 and 1. The old highlight is
				// then cleared and the wheel fades back up.
				this.addLottery(1);
				GameData.money -= 3600;
				this.money = GameData.money;
				this.refreshMoney(this.money);
				this.uiGetter.btOnceMore.setState(ButtonState.Disable);
				this.resetCurrentResultView();
				this.resultIndex = -1;
				this.setRotateTableState(true, true);
				this.uiGetter.imgWhat.gameObject.active = true;
				this.state = UILottery.State.CAN_ROTATED;
				this.uiGetter.txtTip.enabled = false;
			}
		}
		else if (bt == this.uiGetter.btClaim)
		{
			// The prize was already credited in onTableRotateEnd, so claiming only hides the
			// result and refreshes the shown money.
			this.uiGetter.ojReultHolderAll.SetActiveRecursively(false);
			this.uiGetter.btClaim.setState(ButtonState.Disable);
			MonoInstance<AudioController>.instance.play(AudioType.CLAIM_BONUS);
			this.refreshMoney(GameData.money);
			if (GameData.remainRotateTableCount > 0)
			{
				this.state = UILottery.State.CAN_ROTATED;
				this.uiGetter.imgWhat.gameObject.active = true;
				this.resetCurrentResultView();
				this.resultIndex = -1;
				this.setRotateTableState(true, true);
				this.uiGetter.txtTip.enabled = false;
			}
			else
			{
				// With no spins left, Update fades the winning sector out and buying a spin is
				// enabled again.
				this.state = UILottery.State.NEED_ONCE;
				this.isLerpCurrentResultRotateTableLight = true;
				this.timeFlag = 0f;
				this.uiGetter.btOnceMore.setState(ButtonState.Normal);
				MonoInstance<TutorialController>.instance.onLotteryNeedOnce();
			}
		}
		else if (bt == UISureDialog.instance.uiGetter.btOk)
		{
			// From the sure-dialog the store opens as a dialog, unlike the store button above.
			UIStore.instance.isDialog = true;
			UIStore.instance.refreshMoney(GameData.money);
			MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
		}
		else if (bt == UISureDialog.instance.uiGetter.btCancel)
		{
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
	}

	private void Update()
	{
		// The wheel's own update is driven from here every frame.
		this.uiGetter.rotateTable.update();
		if (this.tableViewState == UILottery.RotateTableViewState.DARKING)
		{
			// Brightness falls by 2 per second, about 0.033 per frame at 60 fps, and is clamped at
			// 0.2 before returning to NORMAL.
			this.currentDarkFacotor -= Time.deltaTime * this.darkSpeed;
			if (this.currentDarkFacotor < this.minDarkFactor)
			{
				this.currentDarkFacotor = this.minDarkFactor;
				this.lerpRotateTableLight(this.currentDarkFacotor);
				this.tableViewState = UILottery.RotateTableViewState.NORMAL;
			}
			else
			{
				this.lerpRotateTableLight(this.currentDarkFacotor);
			}
		}
		else if (this.tableViewState == UILottery.RotateTableViewState.LIGHTING)
		{
			this.currentDarkFacotor += Time.deltaTime * this.darkSpeed;
			if (this.currentDarkFacotor > 1f)
			{
				this.currentDarkFacotor = 1f;
				this.lerpRotateTableLight(this.currentDarkFacotor);
				this.tableViewState = UILottery.RotateTableViewState.NORMAL;
				// Once fully lit, the previous winner's normal material is restored and the index
				// cleared.
				if (this.resultIndex >= 0)
				{
					this.resetCurrentResultView();
				}
				this.resultIndex = -1;
			}
			else
			{
				this.lerpRotateTableLight(this.currentDarkFacotor);
			}
		}
		if (this.isLerpCurrentResultRotateTableLight)
		{
			this.timeFlag += Time.deltaTime;
			// Mathf.Lerp clamps its factor, so the winner's brightness is 0.6 at 0.25 s and 0.2 at
			// 0.5 s, after which its material is restored.
			this.lerpCurrentResultTableLight(Mathf.Lerp(1f, this.minDarkFactor, this.timeFlag * 2f));
			if (this.timeFlag > 0.5f)
			{
				this.isLerpCurrentResultRotateTableLight = false;
				this.resetCurrentResultView();
				this.resultIndex = -1;
			}
		}
	}

	public void freeRotate()
	{
	}

	public void refreshMoney(int _money)
	{
		// The value is cached even when the UI or label is missing.
		this.money = _money;
		if (this.uiGetter != null && this.uiGetter.txtMoney != null)
		{
			this.uiGetter.txtMoney.text = this.money.ToString();
		}
	}

	private void onTableRotateStart(float angle)
	{
		// Blocks all widget input and flags the switcher as changing for the whole spin;
		// onTableRotateEnd clears both. The spin is spent here, at the start.
		UIWidget.isAllIgnoreInput = true;
		MonoInstance<UISwitcher>.instance.isUIChanging = true;
		this.state = UILottery.State.ROTATING;
		MonoInstance<AudioController>.instance.play(AudioType.ROTATE_TABLE);
		this.useLottery();
		MonoInstance<TutorialController>.instance.onLotteryStartRotate();
	}

	private void onTableRotateEnd(float angle)
	{
		UIWidget.isAllIgnoreInput = false;
		MonoInstance<UISwitcher>.instance.isUIChanging = false;
		// resultAngle keeps the raw angle for setAngle. The local copy is brought into 0..360 and
		// mirrored before the sector lookup.
		this.resultAngle = angle;
		if (angle < 0f)
		{
			angle += 360f;
		}
		angle = Mathf.Clamp(angle, 0f, 360f);
		angle = 360f - angle;
		// Index 0 is the default because its range wraps through 0. For example, -100 becomes 260
		// and then 100, which lies in (40.5, 112.5): index 1, one health bag. 30 becomes 330,
		// which matches no range: index 0.
		this.resultIndex = 0;
		if (GameController.isLog)
		{
			Debug.Log(angle);
		}
		for (int i = 1; i < this.bonusAngleRangeList.Length; i++)
		{
			if (angle > this.bonusAngleRangeList[i].x && angle < this.bonusAngleRangeList[i].y)
			{
				this.resultIndex = i;
				break;
			}
		}
		this.state = UILottery.State.NEED_CLAIM;
		this.setCurrentResultContent();
		this.uiGetter.btClaim.setState(ButtonState.Normal);
		// Highlighting before the dim fade keeps the winner white, because lerpRotateTableLight
		// skips resultIndex.
		this.highlightCurrentResultView();
		this.setRotateTableState(false, true);
		this.showCurrentResult(true);
		this.uiGetter.imgWhat.gameObject.active = false;
		MonoInstance<AudioController>.instance.stop(AudioType.ROTATE_TABLE);
		this.uiGetter.txtTip.enabled = true;
		// The prize is credited and saved here, before Claim is pressed.
		this.claimBonus();
		MonoInstance<TutorialController>.instance.onLotteryNeedClaim();
	}

	private void setCurrentResultContent()
	{
		if (this.resultIndex < 0)
		{
			return;
		}
		// Indices 2 and 4 are money amounts shown as plain numbers; item prizes get an x prefix.
		if (this.resultIndex == 2 || this.resultIndex == 4)
		{
			this.uiGetter.txtResultNums[this.resultIndex].text = UILottery.bonusNumList[this.resultIndex].ToString();
		}
		else
		{
			this.uiGetter.txtResultNums[this.resultIndex].text = "x" + UILottery.bonusNumList[this.resultIndex];
		}
	}

	public void setRotateble(bool isEnable)
	{
		this.uiGetter.rotateTable.setEnabled(isEnable);
	}

	private void setRotateTableState(bool isEnable, bool isLerp)
	{
		this.uiGetter.rotateTable.setEnabled(isEnable);
		// With isLerp, the fade starts from the brightness now on the materials; without it, the
		// look snaps to 0.2 or 1 at once.
		if (isLerp)
		{
			if (!isEnable)
			{
				this.tableViewState = UILottery.RotateTableViewState.DARKING;
				this.currentDarkFacotor = this.getCurrentDarkFacotor();
			}
			else
			{
				this.tableViewState = UILottery.RotateTableViewState.LIGHTING;
				this.currentDarkFacotor = this.getCurrentDarkFacotor();
			}
		}
		else
		{
			this.tableViewState = UILottery.RotateTableViewState.NORMAL;
			if (!isEnable)
			{
				this.lerpRotateTableLight(this.minDarkFactor);
			}
			else
			{
				this.lerpRotateTableLight(1f);
			}
		}
	}

	private float getCurrentDarkFacotor()
	{
		// lerpRotateTableLight writes white times t, so the red channel equals the last
		// brightness.
		return this.uiGetter.otherRenders[0].sharedMaterial.color.r;
	}

	private void lerpRotateTableLight(float t)
	{
		// sharedMaterial colors affect every renderer using that material. The winner's plane and
		// icon are skipped, and the light keeps white RGB with alpha t.
		Color color = Color.white * t;
		Color lightColor = new Color(1f, 1f, 1f, t);
		for (int i = 0; i < this.uiGetter.otherRenders.Length; i++)
		{
			this.uiGetter.otherRenders[i].sharedMaterial.color = color;
		}
		for (int j = 0; j < this.uiGetter.rotateTablePlaneList.Length; j++)
		{
			if (this.resultIndex != j)
			{
				this.uiGetter.rotateTablePlaneList[j].sharedMaterial.color = color;
			}
		}
		for (int k = 0; k < this.uiGetter.itemIconRenders.Length; k++)
		{
			if (this.resultIndex != k)
			{
				this.uiGetter.itemIconRenders[k].sharedMaterial.color = color;
			}
		}
		this.uiGetter.rotateTableLight.sharedMaterial.color = lightColor;
	}

	private void lerpCurrentResultTableLight(float t)
	{
		if (this.resultIndex < 0)
		{
			return;
		}
		Color color = Color.white * t;
		this.uiGetter.rotateTablePlaneList[this.resultIndex].sharedMaterial.color = color;
		this.uiGetter.itemIconRenders[this.resultIndex].sharedMaterial.color = color;
	}

	private void highlightCurrentResultView()
	{
		if (this.resultIndex < 0)
		{
			return;
		}
		// The winning plane gets the separate clone material, so it can be set white while the
		// other planes' material is dimmed.
		this.uiGetter.rotateTablePlaneList[this.resultIndex].sharedMaterial = this.uiGetter.matRotateTablePlaneClone;
		this.uiGetter.matRotateTablePlaneClone.color = Color.white;
		this.uiGetter.itemIconRenders[this.resultIndex].sharedMaterial.color = Color.white;
	}

	private void resetCurrentResultView()
	{
		if (this.resultIndex < 0)
		{
			return;
		}
		// Restores the winner's material from the next plane, wrapping with modulo: with 5 planes,
		// index 4 copies from plane 0.
		int nextIndex = (this.resultIndex + 1) % this.uiGetter.rotateTablePlaneList.Length;
		this.uiGetter.rotateTablePlaneList[this.resultIndex].sharedMaterial = this.uiGetter.rotateTablePlaneList[nextIndex].sharedMaterial;
	}

	private void claimBonus()
	{
		if (this.resultIndex < 0)
		{
			return;
		}
		BonusType bonusType = UILottery.bonusList[this.resultIndex];
		int bonusNum = UILottery.bonusNumList[this.resultIndex];
		switch (bonusType)
		{
		case BonusType.MONEY:
			GameData.money += bonusNum;
			break;
		case BonusType.HEALTH_BAG:
			GameData.healthBags += bonusNum;
			break;
		case BonusType.HAND_GRENADE:
			GameData.handGrenades += bonusNum;
			break;
		case BonusType.LAND_MINE:
			GameData.landmines += bonusNum;
			break;
		}
		GameData.saveAllData();
	}

	private void useLottery()
	{
		GameData.remainRotateTableCount--;
		this.refreshTxtRemainCount(GameData.remainRotateTableCount);
	}

	private void addLottery(int count)
	{
		GameData.remainRotateTableCount += count;
		this.refreshTxtRemainCount(GameData.remainRotateTableCount);
	}

	private void refreshTxtRemainCount(int count)
	{
		this.uiGetter.txtRemainCount.text = "Time remains:\n" + count;
	}
}
