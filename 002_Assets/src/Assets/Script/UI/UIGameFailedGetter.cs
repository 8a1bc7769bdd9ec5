/*
 * Holds the inspector-assigned references for the game-over screen's buttons, animations, texts
 * and textures, which UIGameFailed reads and writes.
 */
using UnityEngine;

public class UIGameFailedGetter : MonoBehaviour
{
	public MyButton btRestart;

	public MyButton btExit;

	public MyButton btContinue;

	/// <summary>
	/// Index 2 is the distance entry that UIGameFailed hides when isShowDistance is false.
	/// </summary>
	public Animation[] resultAnims;

	public GUITexture[] imgResultIcons;

	public MyText[] txtResultNums;

	public GUIText txtDistance;

	public GUIText txtKilled;

	public GUIText txtMoney;

	public GUIText txtHealthBag;

	public GUIText txtHandGrenade;

	public GUIText txtLandmine;

	public Transform resultsTrans;

	public GameObject ojRecord;

	public Animation animRecordCurrent;

	public MyText txtRecordBest;

	public MyText txtRecordCurrent;

	public GUITexture imgRecordCurrentBack;

	public GUITexture imgNewRecord;

	public GameObject ojNoUse;
}
