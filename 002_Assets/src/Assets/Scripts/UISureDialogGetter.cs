/*
 * References to the dialog's OK and Cancel buttons and label.
 */
using UnityEngine;

public class UISureDialogGetter : MonoBehaviour {
	
	public MyButton btOk;

	public MyButton btCancel;
	
	public GUIText txtDescribe;
}
