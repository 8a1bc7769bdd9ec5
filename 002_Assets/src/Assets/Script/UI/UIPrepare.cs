/*
 * Runs the pre-mission screen. Callers set the task list, task-view visibility and night-vision
 * mode; each is stored in a field and applied to the widgets when uiGetter exists. show()
 * re-applies them, together with a Mission title taken from GameController's career level.
 * Night-vision mode swaps the play button for the night-vision group.
 */
using UnityEngine;

public class UIPrepare : UIBase {

	public UIPrepareGetter uiGetter;

	/// <summary>
	/// Kept so show() can refill the labels after the UI is created; null until refreshTasks is
	/// first given arrays.
	/// </summary>
	private string[] taskNames = null;
	private string[] taskConditions = null;
	private bool isTaskEnable = false;
	public bool isShowNightVision = false;

	// ------------
	//   singleton
	// ------------
	public static UIPrepare instance;
	public void Awake() {
		if(instance!=null && instance!=this) {
			Debug.LogWarning(instance.name+" instance should be singleton!");
		}
		else {
			instance = this;
		}
	}


	public void OnDestroy() {
		instance = null;
	}

	// -------------
	//   MonoBehaviour
	// -------------
	public void Start() {
		base.Start();
	}

	// -------------
	//   UIBase
	// -------------
    public override void show() {
		Debug.Log("+++ UIPrepare.show");
		// Sets the Adunion4Unity flag on every show, before the base show runs.
		Adunion4Unity.Instance.canShowDoubleIcon = true;
        base.show();	
		enableTasksView(isTaskEnable);
		refreshTasks(taskNames, taskConditions);
		
		// The career level is zero-based, so level 4 is titled Mission 5.
		uiGetter.txtTitle.text = "Mission "+(GameController.getCareerLevel()+1);
		enableNightVision(isShowNightVision);
    }

	public override void hide() {
        base.hide();
    }


	protected override void onInternalUIInit() {
		base.onInternalUIInit();
	}
	protected override MonoBehaviour internalGetUIGetter() {
		return uiGetter;
	}
	protected override void internalSetUIGetterNull() {
		uiGetter = null;
	}
	protected override void internalCreateUI() {
		GameObject obj = creator.createUI(transform, prefabName);
		if(obj!=null) uiGetter = obj.GetComponent<UIPrepareGetter>();
	}


	// ---------------
	//   public
	// ---------------
	public void refreshTasks(string[] names, string[] conditions) {
		taskNames = names;
		taskConditions = conditions;
		// Null names leave the labels unchanged; otherwise both arrays must have at least as many
		// entries as there are name labels, since one index drives all four arrays.
		if(uiGetter!=null && names!=null) {
			for(int i =0; i<uiGetter.txtTaskNames.Length; ++i) {
				uiGetter.txtTaskNames[i].text = names[i];
				uiGetter.txtTaskConditions[i].text = conditions[i];
			}
		}
	}

	public void enableTasksView(bool isEnabled) {
		isTaskEnable = isEnabled;
		if(uiGetter!=null){
			uiGetter.ojTasks.SetActiveRecursively(isTaskEnable);
		}
	}

	public void enableNightVision(bool isEnable) {
		isShowNightVision = isEnable;
		if(uiGetter!=null){
			// Exactly one of the night-vision group and the play button is active at a time.
			if(isShowNightVision)  {
				uiGetter.ojNightVision.SetActiveRecursively(true);
				uiGetter.btPlay.gameObject.active = false;
			}
			else {
				uiGetter.ojNightVision.SetActiveRecursively(false);
				uiGetter.btPlay.gameObject.active = true;
			}
		}
	}
}
