/*
 * Holds the rate dialog's two buttons for UIRateDialog.
 */
using UnityEngine;

public class UIRateDialogGetter : MonoBehaviour {
	public MyButton btRate;
	public MyButton btLater;
}
