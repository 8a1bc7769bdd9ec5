/*
 * Holds the scene references that UIDailyBonus fills in show: slot anchors, day containers, day
 * textures and labels, and the reward text.
 */
using UnityEngine;

public class UIDailyBonusGetter : MonoBehaviour
{
	public MyButton btClaim;

	public Transform[] posList;

	public GUITexture[] imgDayList;

	public GameObject[] bonusContainerList;

	public GameObject currentBonusContainer;

	public GUIText[] txtDaylList;

	public GUIText txtCurrentDay;

	public Texture claimedDayTexture;

	public Texture unclaimedDayTexture;

	public GUIText txtCurrentMoneyAdd;
}
