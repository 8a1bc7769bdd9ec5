/*
 * Holds the carport screen's buttons and badge objects so that P_UICarport can reach them after
 * creating the prefab.
 */
using UnityEngine;

public class P_UICarportGetter : MonoBehaviour
{
	public MyButton btPlay;
	public MyButton btUpgradeCar;
	public MyButton btUpgradeGun;
	public MyButton btUpgradeRocket;
	
	public GameObject ojCanBuyNum_Car;
	public GameObject ojCanBuyNum_Gun;
	public GameObject ojCanBuyNum_Rocket;
	
	public GUIText txtCanBuyNum_Car;
	public GUIText txtCanBuyNum_Gun;
	public GUIText txtCanBuyNum_Rocket;
}
