/*
 * When the loading scene starts, it releases unused assets and forces a garbage collection before
 * GameController.loadingSceneToNextScene moves on. It also calls Platform.hideFeatureView and
 * shows one randomly chosen tip.
 */
using UnityEngine;

/// <summary>
/// Loading界面的控制
/// </summary>
public class Loading : MonoBehaviour {
	public GUIText txtTip;

	private string[] tips = new string[]{
		"Attack on head deals double damage. Even works on huge ones!",
		"More damage is dealt to the center of any kind of explosion.",
		"Vehicles' DURABILITY affect both Shooting and Highway.",
		"Different kinds of Heavy Weapon apply to different strategies.",
		"Continuous fire may deviate from the aim center.",
		"Break every wooden box you found and collect your reward!",
		"You can change Control Mode or edit Volume in Settings.",
		"Lotterry chances won't disappear if you do not use immediately.",
		"Zombies RAMPAGE when their health are below 40%.",
	};

	// Use this for initialization
	void Start () {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		GameController.loadingSceneToNextScene();
		Platform.hideFeatureView();
		// The integer Random.Range excludes its upper bound, so any index from 0 to tips.Length -
		// 1 can be picked.
		txtTip.text = "Tip:" + tips[Random.Range(0,tips.Length)];
	}

	void Update () {
	}
}
