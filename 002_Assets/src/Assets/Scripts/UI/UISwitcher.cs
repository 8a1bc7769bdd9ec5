/*
 * Keeps a stack of screens in uiList, with a parallel list holding the switch animation recorded
 * for each entry. changeUI pushes a screen and backToLastUI pops one. A transition hides the old
 * screen, optionally under a shared curtain animation, waits one frame in the switching state,
 * then shows the new screen. Completion callbacks from the screens and the curtain count down
 * uiSwitchOverWaitCount. Input stays globally blocked until that count reaches zero. Dialogs open
 * on top of the current screen without hiding it, and closing one only hides the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISwitcher : MonoInstance<UISwitcher>
{
	/// <summary>
	/// NULL means idle. Hiding marks a move from a dialog to a full screen, so onHideOver goes on
	/// to show the next screen. Switching is the one-frame wait before showing, and showing waits
	/// for the show to complete.
	/// </summary>
	public enum SwitchState
	{
		NULL=-1,
		hiding,
		switching,
		showing
	}
	
	public bool isUIChanging;
	public List<UIBase> stableUIList;//常驻UI
	public List<UIBase> uiList=new List<UIBase>();
	public UIBase uiFrom,uiTo;
	public SwitchState state;
	/// <summary>
	/// Reset to 0 when the hide completes; Update shows uiTo on the second switching frame.
	/// </summary>
	private int countSwithFrame;
	/// <summary>
	/// Number of completion callbacks still awaited: 2 when the curtain animation runs, because
	/// both it and the screen report, otherwise 1.
	/// </summary>
	public int uiSwitchOverWaitCount=1;
	
	public UIShowHideAnimBase[] commonShowHideAnimList;
	public Camera cameraCurtain;
	public CommonUISwitchAnimType currentCommonSwitchAnimType;
	/// <summary>
	/// Kept in step with uiList, entry for entry; backToLastUI replays the top entry's type when
	/// leaving that screen.
	/// </summary>
	public List<CommonUISwitchAnimType> commonSwitchAnimTypeList=new List<CommonUISwitchAnimType>();
	
	private bool willLoadScene;
	private int loadSceneIndex;
	
	// Use this for initialization
	private void Awake ()
	{
		base.Awake();
		if(commonShowHideAnimList!=null)
		{
			// Every curtain animation reports back here, so its completion counts toward
			// uiSwitchOverWaitCount.
			foreach(UIShowHideAnimBase animBase in commonShowHideAnimList)
			{
				if(animBase!=null)
				{
					animBase.onShowAnimOver=onCommonAnimShowOver;
					animBase.onHideAnimOver=onCommonAnimHideOver;
				}
			}
		}
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if(state==SwitchState.switching)
		{
			if(GameController.isLog)
			{
				Debug.Log("ui switch");
			}
			
			// The first switching frame only increments the counter, which gives the hidden screen
			// one frame before uiTo and the curtain show start.
			if(countSwithFrame>=1)
			{
				state=SwitchState.showing;
				startShowCommonSwitchAnim();
				uiTo.show();
			}
			else
			{
				countSwithFrame+=1;
			}
		}
	}
	
	//暂时无视常驻UI交互直到选择其它UI
	public void extraIgnoreStableUIInput()
	{
		if(stableUIList==null)
		{
			return;
		}
		
		foreach(UIBase ui in stableUIList)
		{
			ui.extraIgnoreInput();
		}
	}
	
	//暂停无视常驻UI交互的情况
	public void extraAcceptStableUIInput()
	{
		if(stableUIList==null)
		{
			return;
		}
		
		foreach(UIBase ui in stableUIList)
		{
			ui.extraAcceptInput();
		}
	}
	
	//直接无视常驻UI交互
	private void ignoreStableUIInput()
	{
		if(stableUIList==null)
		{
			return;
		}
		
		foreach(UIBase ui in stableUIList)
		{
			ui.ignoreInput();
		}
	}
	
	//直接接受常驻UI交互
	private void acceptStableUIInput()
	{
		if(stableUIList==null)
		{
			return;
		}
		
		foreach(UIBase ui in stableUIList)
		{
			ui.acceptInput();
		}
	}
	
	/// <summary>
	/// 传入bool表示dialog是否可以返回
	/// </summary>
	/// <returns>
	/// The current user interface.
	/// </returns>
	/// <param name='containDialog'>
	/// true为顶层，如无dialog就直接返回倒数第二非透明ui，false为倒数第二非透明。
	/// </param>
	public UIBase getCurrentUI(bool containDialog)
	{
		if(containDialog)
		{
			return getTopUI();
		}
		else
		{
			// Scans from the top for the nearest entry that is not a dialog; returns null if the
			// stack holds only dialogs or is empty.
			for(int i=uiList.Count-1;i>=0;i--)
			{
				if(!uiList[i].isDialog)
				{
					return uiList[i];
				}
			}
			
			return null;
		}
	}
	
	public void initUIWithStack(UIBase[] initUIList)
	{
		if(initUIList==null)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("initUIList is null");
			}
			return;
		}
		
		// All but the last UI are pushed without being shown. The last goes through initUI, which
		// shows it, so the array must hold at least one element.
		for(int i=0;i<initUIList.Length-1;i++)
		{
			addUI(initUIList[i]);
			commonSwitchAnimTypeList.Add(initUIList[i].defaultSwitchType);
		}
		
		initUI(initUIList[initUIList.Length-1]);
	}
	
	public void initUIWithStack(UIBase[] initUIList,CommonUISwitchAnimType commonSwitchAnim)
	{
		if(initUIList==null)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("initUIList is null");
			}
			return;
		}
		
		for(int i=0;i<initUIList.Length-1;i++)
		{
			addUI(initUIList[i]);
			commonSwitchAnimTypeList.Add(initUIList[i].defaultSwitchType);
		}
		
		initUI(initUIList[initUIList.Length-1],commonSwitchAnim);
		// The given animation is used for this opening only. The stack records the UI's default
		// type, so a later back from it uses that default.
		commonSwitchAnimTypeList[commonSwitchAnimTypeList.Count-1]=initUIList[initUIList.Length-1].defaultSwitchType;
	}
	
	/// <summary>
	/// 默认切换类型
	/// </summary>
	/// <param name='ui'>
	/// User Interface.
	/// </param>
	public void initUI(UIBase ui)
	{
		if(ui==null)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("ui change to is null");
			}
			
			return;
		}

		initUIImp(ui,ui.defaultSwitchType);
	}
	
	/// <summary>
	/// 指定切换类型
	/// </summary>
	/// <param name='ui'>
	/// UI.
	/// </param>
	/// <param name='commonSwitchAnim'>
	/// Common switch animation.
	/// </param>
	public void initUI(UIBase ui,CommonUISwitchAnimType commonSwitchAnim)
	{
		initUIImp(ui,commonSwitchAnim);
	}
	
	/// <summary>
	/// Opens a screen with nothing to hide; the transition finishes in onShowOver.
	/// </summary>
	private void initUIImp(UIBase ui,CommonUISwitchAnimType commonSwitchAnim)
	{
		if(ui==null)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("ui change to is null");
			}
			
			return;
		}
		
		//开始切换动画
		currentCommonSwitchAnimType=commonSwitchAnim;
		startShowCommonSwitchAnim();
		
		UIWidget.isAllIgnoreInput=true;
		// Set before show so that onShowOver, which returns early while this flag is false,
		// accepts the completion.
		isUIChanging=true;
		uiTo=ui;
		addUI(uiTo);
		commonSwitchAnimTypeList.Add(commonSwitchAnim);
		uiTo.show();
	}
	
	public void onHideOver(UIBase ui)
	{
		// Callbacks from any screen other than the one being left are ignored and do not change
		// the count.
		if(ui!=uiFrom)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("hide over ui wrong");
			}
			return;
		}
		uiSwitchOverWaitCount--;
		if(uiSwitchOverWaitCount<=0)
		{
			countSwithFrame=0;
			uiFrom.hideImp();
			// Closing a dialog needs nothing shown, because the screen beneath stayed visible, so
			// the transition ends here. Leaving a dialog through changeUI sets the hiding state
			// and falls through to switching, so uiTo still gets shown.
			if(uiFrom.isDialog&&state!=SwitchState.hiding)
			{
				state=SwitchState.NULL;
				isUIChanging=false;
				UIWidget.isAllIgnoreInput=false;
				uiTo.enableUpdate();
			}
			else
			{
				state=SwitchState.switching;
			}
		}
	}
	
	public void onShowOver(UIBase ui)
	{
		if(!isUIChanging)
		{
			return;
		}
		if(ui!=uiTo)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("show over ui wrong");
			}
			return;
		}
		// Only the switch in progress counts down; with the curtain running, both it and uiTo must
		// report before input unlocks.
		uiSwitchOverWaitCount--;
		if(uiSwitchOverWaitCount<=0)
		{
			state=SwitchState.NULL;
			isUIChanging=false;
			UIWidget.isAllIgnoreInput=false;
			uiTo.enableUpdate();
		}
	}
	
	public void changeUI(UIBase ui,CommonUISwitchAnimType commonSwitchAnim)
	{
		changeUIImp(ui,commonSwitchAnim);
	}

	public void changeUI(UIBase ui)
	{
		changeUIImp(ui,ui.defaultSwitchType);
	}
	
	private void changeUIImp(UIBase ui,CommonUISwitchAnimType commonSwitchAnim)
	{
		// Requests made during a transition are dropped silently.
		if(isUIChanging)
		{
			return;
		}
		
		if(ui==null)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("ui change to is null");
			}
			
			return;
		}
		
		state=SwitchState.NULL;
		uiFrom=getTopUI();
		
		//如果当前UI的范围不在UIStack中，则清空堆栈再开始
		if(uiFrom!=null&&!uiFrom.isAddToUIStack)
		{
			popUI();
			commonSwitchAnimTypeList.RemoveAt(commonSwitchAnimTypeList.Count-1);
			uiFrom.hideImp();
			uiFrom=getTopUI();
		}
		// With an empty stack there is nothing to hide, so the request becomes a plain opening.
		if(uiFrom==null)
		{
			initUIImp(ui,commonSwitchAnim);
			return;
		}
		
		uiTo=ui;
		if(uiFrom==uiTo)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("ui change to is current ui");
			}
			return;
		}
		
		currentCommonSwitchAnimType=commonSwitchAnim;
		// Both lists are cleared together to keep them parallel; uiFrom was already read, so it is
		// still hidden below.
		if(uiTo.isClearUIStack)
		{
			clearUIList();
			commonSwitchAnimTypeList.Clear();
		}
		addUI(uiTo);
		commonSwitchAnimTypeList.Add(commonSwitchAnim);
		
		UIWidget.isAllIgnoreInput=true;
		isUIChanging=true;
		
		// A dialog is shown over uiFrom with no curtain and one awaited callback; uiFrom and the
		// persistent UI only lose input.
		if(uiTo.isDialog)
		{
			uiSwitchOverWaitCount=1;
			uiFrom.ignoreInput();
			ignoreStableUIInput();
			state=SwitchState.showing;
			uiTo.show();
		}
		else
		{
			// Leaving a dialog marks the hiding state, so onHideOver continues to show uiTo
			// instead of ending the switch, and restores input to the persistent UI.
			if(uiFrom.isDialog)
			{
				state=SwitchState.hiding;
				acceptStableUIInput();
			}
			startHideCommonSwitchAnim();
			uiFrom.hide();
		}
		
		uiFrom.disableUpdate();
	}
	
	public bool backToLastUI()
	{
		if(isUIChanging)
		{
			return false;
		}
		
		if(canBackTo())
		{
			// Read before the pop: the animation recorded for the screen being left is replayed on
			// the way back.
			currentCommonSwitchAnimType=commonSwitchAnimTypeList[commonSwitchAnimTypeList.Count-1];
			uiFrom=getTopUI();
			popUI();
			commonSwitchAnimTypeList.RemoveAt(commonSwitchAnimTypeList.Count-1);
			uiTo=getTopUI();
			
			UIWidget.isAllIgnoreInput=true;
			isUIChanging=true;
			
			// Closing a dialog needs only the dialog's hide callback. The screen underneath
			// regains input, and the persistent UI also does when that screen is not itself a
			// dialog.
			if(uiFrom.isDialog)
			{
				uiSwitchOverWaitCount=1;
				uiTo.acceptInput();
				if(!uiTo.isDialog)
				{
					acceptStableUIInput();
				}
				uiFrom.hide();
			}
			else
			{
				startHideCommonSwitchAnim();
				uiFrom.hide();
			}
			
			uiFrom.disableUpdate();
			
			return true;
		}
		else
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("can't back to last ui");
			}
			
			return false;
		}
	}
	
	public bool canBackTo()
	{
		// The bottom screen is never popped, so at least two entries are needed.
		return uiList.Count>=2;
	}
	
	private UIBase getTopUI()
	{
		if(uiList.Count>0)
		{
			return uiList[uiList.Count-1];
		}
		else
		{
			return null;
		}
	}
	
	private void addUI(UIBase ui)
	{
		uiList.Add(ui);
	}
	
	private UIBase popUI()
	{
		UIBase ui=null;
		if(uiList.Count>0)
		{
			ui=uiList[uiList.Count-1];
			uiList.RemoveAt(uiList.Count-1);
		}
		
		return ui;
	}
	
	private void clearUIList()
	{
		uiList.Clear();
	}
	
	private void startShowCommonSwitchAnim()
	{
		if(currentCommonSwitchAnimType!=CommonUISwitchAnimType.NULL)
		{
			uiSwitchOverWaitCount=2;
			// The animation array is offset by one from the enum value, because the NULL type has
			// no animation.
			commonShowHideAnimList[(int)currentCommonSwitchAnimType-1].startShow();
			cameraCurtain.enabled=true;
			
			if(currentCommonSwitchAnimType==CommonUISwitchAnimType.UP_DOWN_DOOR)
			{
				MonoInstance<AudioController>.instance.play(AudioType.IRON_GATE);
			}
		}
		else
		{
			uiSwitchOverWaitCount=1;
		}
	}
	
	private void startHideCommonSwitchAnim()
	{
		if(currentCommonSwitchAnimType!=CommonUISwitchAnimType.NULL)
		{
			uiSwitchOverWaitCount=2;
			commonShowHideAnimList[(int)currentCommonSwitchAnimType-1].startHide();
			cameraCurtain.enabled=true;
			
			if(currentCommonSwitchAnimType==CommonUISwitchAnimType.UP_DOWN_DOOR)
			{
				MonoInstance<AudioController>.instance.play(AudioType.IRON_GATE);
			}
		}
		else
		{
			uiSwitchOverWaitCount=1;
		}
	}
	
	private void onCommonAnimShowOver(UIShowHideAnimBase showHideAnim)
	{
		cameraCurtain.enabled=false;
		onShowOver(uiTo);
	}
	
	private void onCommonAnimHideOver(UIShowHideAnimBase showHideAnim)
	{
		// When a scene load is pending, the finished curtain loads the level instead of completing
		// a screen switch.
		if(willLoadScene)
		{
			UIWidget.isAllIgnoreInput=false;
			Application.LoadLevel(loadSceneIndex);
		}
		else
		{
			onHideOver(uiFrom);
		}
	}
	
	/// <summary>
	/// Runs only the hiding half of the door animation and leaves the screen stack untouched; the
	/// load happens in onCommonAnimHideOver.
	/// </summary>
	public void loadScene(int sceneIndex)
	{
		loadSceneIndex=sceneIndex;
		
		UIWidget.isAllIgnoreInput=true;
		willLoadScene=true;
		currentCommonSwitchAnimType=CommonUISwitchAnimType.UP_DOWN_DOOR;//切换场景默认加载闸门动画
		startHideCommonSwitchAnim();
	}
}
