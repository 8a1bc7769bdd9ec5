/*
 * References for the settings screen; each Texture array holds the selected texture at 0 and
 * unselected at 1.
 */
using UnityEngine;

public class UISettingGetter : MonoBehaviour {
	
	public  MyButton btExit;
	
	public  MyButton btMusic;
	public  MyButton btSound;
	
	public  MyButton btResetData;
	
	public MyButton btCtrlGravity;
	public MyButton btCtrlButton;
	
	public  MySlider sliderMusic;
	public  MySlider sliderSound;
	public  MySlider silderSensitivity;
	
	public GameObject ojHighwayCtrl;
	
	public Texture[] texSelectedList;
	
	public Texture[] texGravityCtrlList;
	public Texture[] texBtCtrlList;
}
