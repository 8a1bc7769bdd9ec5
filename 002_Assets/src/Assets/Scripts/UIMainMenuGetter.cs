/*
 * Inspector-assigned references to main menu buttons, the endless hint, the offer timer label and
 * the setting/rate group.
 */
using UnityEngine;

public class UIMainMenuGetter : MonoBehaviour {
	
	public  MyButton btStoryMode;
	public  MyButton btEndlessMode;
	
	public  MyButton btSetting;
	public  MyButton btMoreGames;
	public  MyButton btRate;
	
	public  MyButton btTimeLimitedOffer;
	
	public GameObject ojEndlessHint;
	public GUIText txtTimeRemain;
	
	public GameObject ojSetting_Rate; 
}
