/*
 * Holds the widget references of the highway HUD prefab, which H_UIPlaying finds with GetComponent
 * after creating the prefab and then reads and changes.
 */
using UnityEngine;

public class H_UIPlayingGetter : MonoBehaviour {
	
	public MyButton btPause;
	public MyButton btLeft; // 左按钮
	public MyButton btRight; // 右按钮
	public MyButton btSpeedUp; // 加速按钮
	public MyButton btHealthAdd; // 生命包加速
	public GUIText txtKilled; // 击杀数
	public GUIText txtDistanceProgress; // 里程进度
	public GUIText txtDistance; // 里程数
	public GUIText txtHealthBagNum; // 生命值袋个数
	public GUIText txtSpeedUpAmounts; // 加速数
	public GUITexture imgCollectProgress; // 心电进度条
	public GUITexture imgHealthProgress; // 生命值进度条	
	public GameObject ojControl; // 左右控制按钮
	/// <summary>
	/// Deactivated by H_UIPlaying.show in endless mode.
	/// </summary>
	public GameObject ojCareerProgress;
	
	public Transform transTaskHint;
	public GUIText txtTaskHint;
	
	/// <summary>
	/// H_UIPlaying plays the "ui_h_fire_show" and "ui_h_fire_hide" clips on this by name and polls
	/// them with IsPlaying.
	/// </summary>
	public Animation animFireHolder;
	public MyButton btFire;
	
	public GameObject ojDistanceHint;
	public GUIText txtDistanceHint;
	public GameObject ojNewRecord;
	
	public GUITexture imgKilledBlood;
}
