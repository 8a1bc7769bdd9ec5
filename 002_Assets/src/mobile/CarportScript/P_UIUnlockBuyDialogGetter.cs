/*
 * References into the unlock-or-buy dialog prefab.
 */
using UnityEngine;
public class P_UIUnlockBuyDialogGetter : MonoBehaviour {

	public MyButton btUnlock_Buy;
	public MyButton btLater;
	
	public GUIText txtUnlock_BuyTitle;
}
