/*
 * Prefab references for UILimitedTimeOfferDialog. Button, label, price and count arrays share the
 * per-item index.
 */
using UnityEngine;

public class UILimitedTimeOfferDialogGetter : MonoBehaviour
{
	public MyButton[] btBuyList;

	public GUIText[] labelBuyList;

	public MyButton btCancel;

	public GUIText[] txtOldPriceList;

	public GUIText[] txtPriceList;

	public GUIText[] txtNumList;

	public GUIText txtMoney;

	public GUIText txtTime;
}
