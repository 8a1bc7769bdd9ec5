/*
 * Lets the player pick button or tilt control in the tutorial: show activates and animates the
 * panel, and a click on either button stores the choice in GameData, plays the hide animation and
 * fires endTutorial if one is set.
 */
using UnityEngine;

public class TutorialUISelectCtrl_H : MonoInstance<TutorialUISelectCtrl_H>
{	
	public TutorialController.ExternalEndTutorialEvent endTutorial;
	
	public MyButton btButtonCtrl;
	public MyButton btTiltCtrl;
	
	private string animNameShow = "tutorial_ui_select_ctrl_show";
	private string animNameHide = "tutorial_ui_select_ctrl_hide";
	
	// Use this for initialization
	void Start () 
	{
		btButtonCtrl.init();
		btTiltCtrl.init();	
		
		// Both buttons share one handler, which tells them apart by reference.
		btButtonCtrl.registerButtonClickEvent(new MyButton.ButtonEvent(onButtonClick));
		btTiltCtrl.registerButtonClickEvent(new MyButton.ButtonEvent(onButtonClick));
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void show()
	{
		gameObject.SetActiveRecursively(true);
		animation.Play(animNameShow);
	}
	
	 public void hide()
	{
		animation.Play(animNameHide);
		if(endTutorial != null)
		{
			endTutorial();	
		}		
	}		
	
	public void onButtonClick(MyButton bt)
	{
		if(bt == btButtonCtrl)
		{
			GameData.isHighwayButtonCtrl = true;
			hide();
		}
		else if(bt == btTiltCtrl)
		{
			GameData.isHighwayButtonCtrl = false;
			hide();
		}
	}
}
