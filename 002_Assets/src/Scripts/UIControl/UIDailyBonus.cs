/*
 * Shows the daily bonus screen and pays it out. show reads the streak day from Platform, lays out
 * five reward slots by reparenting day containers, adds one lottery spin, and may show a small
 * full-screen ad. A click then adds that day's money from GameController.dailyBonusMoneyList,
 * refreshes the header and saves. The click reuses the index chosen in show, so show must run
 * first.
 */
using UnityEngine;

public class UIDailyBonus : UIBase
{
	public UIDailyBonusGetter uiGetter;

	private int[] bonusDailyAddList;

	private int dailyBonusDay;

	private int dailyBonusIndex;

	public static UIDailyBonus instance;

	/// <summary>
	/// The first instance stays the static singleton; a later one only logs a warning and leaves
	/// instance unchanged.
	/// </summary>
	protected void Awake()
	{
		if (UIDailyBonus.instance != null && UIDailyBonus.instance != this)
		{
			Debug.LogWarning(UIDailyBonus.instance.name + " instance should be singleton!");
			return;
		}
		UIDailyBonus.instance = this;
	}

	protected void OnDestroy()
	{
		UIDailyBonus.instance = null;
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
		base.internalCreateUI();
		GameObject uiObject = this.creator.createUI(base.transform, this.prefabName);
		if (uiObject != null)
		{
			this.uiGetter = uiObject.GetComponent<UIDailyBonusGetter>();
		}
	}

	/// <summary>
	/// Any button routed here counts as the claim. The amount uses dailyBonusIndex from the last
	/// show, and the button is left in the Disable state.
	/// </summary>
	public override void onButtonClick(MyButton bt)
	{
		Adunion4Unity.Instance.SetDailyBonusDayAndTime();
		base.onButtonClick(bt);
		MonoInstance<UISwitcher>.instance.backToLastUI();
		MonoInstance<AudioController>.instance.play(AudioType.GET_MONEY);
		GameData.money += GameController.dailyBonusMoneyList[this.dailyBonusIndex];
		UIHead.instance.refreshMoney(GameData.money);
		GameData.saveAllData();
		bt.setState(ButtonState.Disable);
	}

	public override void show()
	{
		base.show();
		this.dailyBonusDay = Platform.getDailyBonusDay();
		Platform.flurryEvent_onDailyBonus(this.dailyBonusDay);
		// Days are one-based; any day past 5 uses the last slot and reward. For example, day 7
		// gives index 4 while the label still reads Day7.
		this.dailyBonusIndex = this.dailyBonusDay - 1;
		if (this.dailyBonusIndex > 4)
		{
			this.dailyBonusIndex = 4;
		}
		// Earlier slots get claimed containers and the current slot gets currentBonusContainer.
		// Later slots take container i-1 because the current container fills one slot. Day 3:
		// slots 0-1 hold containers 0-1, slot 2 is current, and slots 3-4 hold containers 2-3
		// labelled Day4 and Day5.
		for (int i = 0; i < 5; i++)
		{
			if (i < this.dailyBonusIndex)
			{
				this.setBonusDayPos(this.uiGetter.posList[i], this.uiGetter.bonusContainerList[i]);
				this.uiGetter.imgDayList[i].texture = this.uiGetter.claimedDayTexture;
				this.uiGetter.txtDaylList[i].enabled = false;
			}
			else if (i == this.dailyBonusIndex)
			{
				this.setBonusDayPos(this.uiGetter.posList[i], this.uiGetter.currentBonusContainer);
				this.uiGetter.txtCurrentDay.text = "Day" + this.dailyBonusDay;
			}
			else
			{
				this.setBonusDayPos(this.uiGetter.posList[i], this.uiGetter.bonusContainerList[i - 1]);
				this.uiGetter.imgDayList[i - 1].texture = this.uiGetter.unclaimedDayTexture;
				this.uiGetter.txtDaylList[i - 1].text = "Day" + (i + 1);
			}
		}
		UIHead.instance.hideImp();
		// Every show grants one UILottery spin.
		GameData.remainRotateTableCount++;
		this.uiGetter.txtCurrentMoneyAdd.text = GameController.dailyBonusMoneyList[this.dailyBonusIndex].ToString();
		// The ad shows only while the shared static flag is false; the flag is then set.
		if (!Platform.hasMainMenuShowFullScreen)
		{
			Platform.hasMainMenuShowFullScreen = true;
			Platform.showFullScreenSmall();
		}
	}

	private void setBonusDayPos(Transform posHolder, GameObject ojDayContanier)
	{
		ojDayContanier.transform.parent = posHolder;
		ojDayContanier.transform.localPosition = Vector3.zero;
	}
}
