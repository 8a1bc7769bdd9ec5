/*
 * Settings screen shared by the main menu and two gameplay modes, with showState choosing which
 * controls appear. show loads the music and sound toggles and sliders from GameData, and showImp
 * adjusts the controls for the state. Button clicks and slider callbacks write back to GameData
 * and AudioController, and hide saves all data at once. Resetting progress uses the shared
 * UISureDialog with this class's onButtonClick as its callback, so the dialog's OK and Cancel
 * clicks come back into this method.
 */
using UnityEngine;
using System;

public class UISetting : UIBase {
	
	public enum ShowState {
		MENU_SETTING,
		GUNNER_SETTING,
		HIGHWAY_SETTING
	}
	
	public UISettingGetter uiGetter;
	
	/// <summary>
	/// Set by the caller before the screen is shown; read in showImp.
	/// </summary>
	public UISetting.ShowState showState;
	
	public new static UISetting instance;
	

	protected void Awake() {
		
		if (instance != null && instance != this) {
			Debug.LogWarning(instance.name + " instance should be singleton!");
			return;
		}
		instance = this;
	}
	
	protected void OnDestroy() {
		instance = null;
	}
	
	protected override void onInternalUIInit() {
		
		base.onInternalUIInit();
		
		// All three sliders share onSliderUpdate, which tells them apart by reference.
		uiGetter.sliderMusic.onSlideUpdate = onSliderUpdate;
		uiGetter.sliderSound.onSlideUpdate = onSliderUpdate;
		
		uiGetter.silderSensitivity.onSlideUpdate = onSliderUpdate;
	}	
	
	protected override MonoBehaviour internalGetUIGetter() {
		return uiGetter;
	}	
	
	protected override void internalSetUIGetterNull() {
		uiGetter = null;
	}
	
	
	protected override void internalCreateUI() {
		GameObject uiObj = creator.createUI(transform, prefabName);
		if (uiObj != null) {
			uiGetter = uiObj.GetComponent<UISettingGetter>();
		}
	}
	
	public override void show() {
		
		base.show();
		
		setBtSelect(uiGetter.btSound, GameData.isSoundOn, uiGetter.texSelectedList);
		setBtSelect(uiGetter.btMusic, GameData.isMusicOn, uiGetter.texSelectedList);
		
		uiGetter.sliderMusic.setProgress(GameData.getNormalizeMusicVolum());
		uiGetter.sliderSound.setProgress(GameData.getNormalizeSoundVolum());
	}
	
	public override void showImp() {
		base.showImp();
		
		// MENU hides sensitivity and highway controls; GUNNER loads sensitivity and hides reset
		// and highway; HIGHWAY hides reset and sensitivity and marks the current control scheme.
		switch (showState) {
		case ShowState.MENU_SETTING: 
			
			uiGetter.silderSensitivity.gameObject.SetActiveRecursively(false);
			uiGetter.ojHighwayCtrl.SetActiveRecursively(false);
			break;
		
		case ShowState.GUNNER_SETTING: 
		
			uiGetter.silderSensitivity.setProgress(GameData.getNormalizeGunnerSensitivity());
			uiGetter.btResetData.gameObject.active = false;
			uiGetter.ojHighwayCtrl.SetActiveRecursively(false);
			break;
			
		case ShowState.HIGHWAY_SETTING: 
			
			uiGetter.btResetData.gameObject.active = false;
			uiGetter.silderSensitivity.gameObject.SetActiveRecursively(false);
			setBtSelect(uiGetter.btCtrlGravity, !GameData.isHighwayButtonCtrl, uiGetter.texGravityCtrlList);
			setBtSelect(uiGetter.btCtrlButton, GameData.isHighwayButtonCtrl, uiGetter.texBtCtrlList);
			break;
		}
	}
	
	public override void hide() {
		base.hide();
		// Saving on hide persists the volume, toggle and control changes made on this screen in
		// one write.
		GameData.saveAllData();
	}
	
	public override void onButtonClick(MyButton bt) {
		
		base.onButtonClick(bt);
		
		if (bt == uiGetter.btExit) {
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		else if (bt == uiGetter.btMusic) {
			GameData.isMusicOn = !GameData.isMusicOn;
			setBtSelect(uiGetter.btMusic, GameData.isMusicOn, uiGetter.texSelectedList);		
			
			if (GameData.isMusicOn) {
				MonoInstance<AudioController>.instance.turnOnMusic();
			}
			else { 
				MonoInstance<AudioController>.instance.turnOffMusic();
			}
			
		}
		else if (bt == uiGetter.btSound) {
			GameData.isSoundOn = !GameData.isSoundOn;
			setBtSelect(uiGetter.btSound, GameData.isSoundOn, uiGetter.texSelectedList);
			
			if (GameData.isSoundOn) {
				MonoInstance<AudioController>.instance.turnOnSound();
			}
			else { 
				MonoInstance<AudioController>.instance.turnOffSound();
			}
		}
		else if (bt == uiGetter.btResetData) {
			UISureDialog.instance.isAddToUIStack = true;
			// Passing onButtonClick as the callback routes the dialog's clicks to the btOk and
			// btCancel branches below.
			UISureDialog.instance.showSureDialog("Reset Progress?", onButtonClick, true);
		}
		else if (bt == UISureDialog.instance.uiGetter.btOk) {
			GameData.resetData();
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		else if (bt == UISureDialog.instance.uiGetter.btCancel) {
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		else if (bt == uiGetter.btCtrlGravity) {
			// Gravity and button control are exclusive, so both buttons are redrawn and exactly
			// one shows the selected texture.
			GameData.isHighwayButtonCtrl = false;
			setBtSelect(uiGetter.btCtrlGravity, !GameData.isHighwayButtonCtrl, uiGetter.texGravityCtrlList);
			setBtSelect(uiGetter.btCtrlButton, GameData.isHighwayButtonCtrl, uiGetter.texBtCtrlList);
		}
		else if (bt == uiGetter.btCtrlButton) {
			GameData.isHighwayButtonCtrl = true;
			setBtSelect(uiGetter.btCtrlGravity, !GameData.isHighwayButtonCtrl, uiGetter.texGravityCtrlList);
			setBtSelect(uiGetter.btCtrlButton, GameData.isHighwayButtonCtrl, uiGetter.texBtCtrlList);
		}
	}
	
	/// <summary>
	/// The factor is stored as a rounded integer but passed raw to audio, e.g. 0.47 with a
	/// MAX_VOLUM of 10 stores 5.
	/// </summary>
	private void onSliderUpdate(MySlider slider, float factor) {
		
		if (slider == uiGetter.sliderMusic) {
			GameData.musicVolum = Mathf.RoundToInt(factor * GameData.MAX_VOLUM);
			MonoInstance<AudioController>.instance.updateMusicVolume(factor);
		}
		else if (slider == uiGetter.sliderSound) {
			GameData.soundVolum = Mathf.RoundToInt(factor * GameData.MAX_VOLUM);
			MonoInstance<AudioController>.instance.updateSoundVolume(factor);
		}
		else if (slider == uiGetter.silderSensitivity) {
			GameData.gunnerSensitivity = Mathf.RoundToInt(factor * GameData.MAX_SENSITIVITY);
		}
	}
	
	/// <summary>
	/// Index 0 of texList is the selected texture and index 1 the unselected one, so each list
	/// needs at least two entries.
	/// </summary>
	private void setBtSelect(MyButton bt, bool isSelected, Texture[] texList) {
		int index = isSelected ? 0 : 1;
		bt.changeMainTexture(texList[index]);
	}
}
