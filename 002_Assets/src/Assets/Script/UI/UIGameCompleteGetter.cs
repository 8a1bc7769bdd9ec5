/*
 * Holds the inspector-assigned references for the mission-complete screen, which UIGameComplete
 * reads and writes.
 */
using UnityEngine;

public class UIGameCompleteGetter : MonoBehaviour
{
	public MyButton btRetry;

	public MyButton btNext;

	public MyButton btLottery;

	public GUITexture[] imgStars;

	public GUITexture[] imgStarWaves;

	/// <summary>
	/// Each container needs an Animation with a clip, and UIGameComplete reads container 0's clip
	/// length for the star timing.
	/// </summary>
	public GameObject[] ojStarContainers;

	public Animation[] taskAnims;

	/// <summary>
	/// refreshTasks writes task i to row i + 1, so it never fills row 0.
	/// </summary>
	public MyText[] txtTaskNames;

	public GUITexture[] imgTaskStars;

	public Texture texStarEnable;

	public Texture texStarDisable;

	public Animation[] resultAnims;

	public GUITexture[] imgResultIcons;

	public MyText[] txtResultNums;

	public GUIText txtDistance;

	public GUIText txtKilled;

	public GUIText txtMoney;

	public GUIText txtHealthBag;

	public GUIText txtHandGrenade;

	public GUIText txtLandmine;

	public GUITexture imgFreeLottery;

	public GameObject ojNoUse;

	public GUIText txtTitle; //标题

	public GameObject ojUnlockHint;

	public GUIText txtUnlockHint;

	public GUIText txtLotteryCount;
}
