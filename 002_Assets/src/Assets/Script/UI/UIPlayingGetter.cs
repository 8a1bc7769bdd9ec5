/*
 * Holds the scene references for the in-game HUD that UIPlaying reads and writes. These are the
 * action buttons, ammo and health bars, counters, both screen-blood overlays, the task hint, the
 * item pack, the rocket lock icon and the kill effects.
 */
using UnityEngine;

public class UIPlayingGetter : MonoBehaviour {

	// -------------
	//   components
	// -------------
	public MyButton btFire;
	public MyButton btGun;
	public MyButton btRocket;
	public MyButton btPause;
	public MyButton btReload;
	public MyButton btHandGrenade;
	public MyButton btLandmine;
	public MyButton btHealthBag;
	public GUITexture imgAmmoProgress;
	public GUITexture imgAmmo2Progress;
	public GUITexture imgAmmo2Back;
	public GUITexture imgHealthProgress;
	public GUIText txtWaves;
	public GUIText txtKilled;
	public GUIText txtHandGrenadeNum;
	public GUIText txtLandmineNum;
	public GUIText txtHealthBagNum;
	public GUITexture imgSceenBlood;
	public GUITexture imgSceenBlood2;
	public Transform transTaskHint;
	public GUIText txtTaskHint;
	public GameObject ojItemPack;
	public GUITexture imgRocketLock;
	public GUIText txtWaveProgress;
	public GUITexture imgKillNumBlood;
	public GUITexture imgHeadKill;

}
