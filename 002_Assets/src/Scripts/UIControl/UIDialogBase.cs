/*
 * Sends a dialog's button events to its owning UI when uiOwer is set, so the owner's handlers run;
 * otherwise the dialog handles them itself.
 */
using UnityEngine;

public class UIDialogBase : UIBase
{
	public UIBase uiOwer;

	protected override void registerButtonEvent(MyButton bt)
	{
		if (this.uiOwer != null)
		{
			bt.registerButtonDownEvent(new MyButton.ButtonEvent(this.uiOwer.onButtonDown));
			bt.registerButtonUpEvent(new MyButton.ButtonEvent(this.uiOwer.onButtonUp));
			bt.registerButtonClickEvent(new MyButton.ButtonEvent(this.uiOwer.onButtonClick));
		}
		else
		{
			bt.registerButtonDownEvent(new MyButton.ButtonEvent(this.onButtonDown));
			bt.registerButtonUpEvent(new MyButton.ButtonEvent(this.onButtonUp));
			bt.registerButtonClickEvent(new MyButton.ButtonEvent(this.onButtonClick));
		}
	}
}
