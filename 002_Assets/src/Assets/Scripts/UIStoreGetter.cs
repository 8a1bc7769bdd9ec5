/*
 * Store references; btBuyList and txtMoneyAddList align by pack index.
 */
using UnityEngine;

public class UIStoreGetter : MonoBehaviour {
	
	public  GameObject ojHead;
	
	public  MyButton btBack;
	
	public  GUIText txtMoney;
	
	public  MyButton[] btBuyList;
	
	public GUIText[] txtMoneyAddList;
	
}
