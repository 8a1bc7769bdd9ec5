/*
 * Prefab references for UIItemStoreDialog. The per-tier arrays (buy buttons, prices, counts, hint
 * animations and texts) are indexed by the same tier column. The three icon-group arrays are
 * hidden per item type.
 */
using UnityEngine;

public class UIItemStoreDialogGetter : MonoBehaviour
{
	public MyButton[] btBuyList;

	public MyButton btCancel;

	public GUIText[] txtPriceList;

	public GUIText[] txtNumList;

	public GUIText txtMoney;

	public GUITexture[] imgItemList;

	public Texture[] texItemList;

	public GameObject[] ojHealthBags;

	public GameObject[] ojHandGrenades;

	public GameObject[] ojLandmins;

	public GUIText[] txtHealthBagNumList;

	public GUIText[] txtHandGrenadeNumList;

	public GUIText[] txtLandmineNumList;

	public Animation[] animBuyHintList;

	public GUIText[] txtBuyHintNumList;
}
