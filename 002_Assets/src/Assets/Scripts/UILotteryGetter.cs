/*
 * Holds inspector-assigned references for the lottery screen: navigation and claim buttons, money
 * and price labels, result displays and holders, the rotating table with its bonus textures and
 * renderers, and cloned materials for other code to read.
 */
using UnityEngine;

public class UILotteryGetter : MonoBehaviour {

	public MyButton btStore;
	public MyButton btBack;
	public MyButton btOnceMore;
	public MyButton btClaim;
	
	public GUIText txtMoney;
	public GUIText txtOnceMorePrice;
	public GUIText txtResultNum;
	
	public GUITexture imgResult;
	public GameObject ojReultHolderAll;
	public GameObject[] ojResultHolders;
	public GUIText[] txtResultNums;	
	
	public GUITexture imgWhat;
	public TextMesh[] txtBonusNum;
	public RotateTable rotateTable;
	
	public Texture[] texBonusList;
	
	public Renderer[] otherRenders;
	public Renderer[] rotateTablePlaneList;
	public Renderer[] itemIconRenders;
	public Renderer rotateTableLight;
	
	public Material matRotateTablePlaneClone;
	public Material matTxtBonusClone;
	
	public GUIText txtRemainCount;
	public GUIText txtTip;
	
}
