/*
 * Header buttons, coin label and the ad-button pair driven by UIHead.
 */
using UnityEngine;

public class UIHeadGetter : MonoBehaviour
{
	public MyButton btStore;

	public MyButton btBack;

	public GUIText txtCoins;

	public MyButton unityAdsEnableBtn;

	public MyButton unityAdsDisableBtn;
}
