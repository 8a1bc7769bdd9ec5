/*
 * On Awake, builds the chosen vehicle from Resources by index, with GameController.carType,
 * gunType and rocketType each plus one in the prefab name. The car root is instantiated and
 * weaponHolder is reparented onto its holder point with zero local position and rotation. The gun
 * and rocket prefabs are then instantiated under weaponHolder at its origin. Any prefab that fails
 * to load is skipped.
 */
using System;
using UnityEngine;

public class H_CarSwitcher : MonoBehaviour
{
	public Transform weaponHolder;

	private void Awake()
	{
		UnityEngine.Object prefab = Resources.Load("Highway/Car_" + (GameController.carType + 1) + "_Root");
		if (prefab != null)
		{
			GameObject carObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
			if (carObject != null)
			{
				this.weaponHolder.parent = carObject.GetComponent<P_WeaponHolderPointGetter>().holderPoint;
				this.weaponHolder.localPosition = Vector3.zero;
				this.weaponHolder.localRotation = Quaternion.identity;
			}
		}
		prefab = Resources.Load("Highway/gun" + (GameController.gunType + 1) + "_point");
		if (prefab != null)
		{
			GameObject gunObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
			if (gunObject != null)
			{
				gunObject.transform.parent = this.weaponHolder;
				gunObject.transform.localPosition = Vector3.zero;
			}
		}
		prefab = Resources.Load("Highway/rocket" + (GameController.rocketType + 1) + "_Point");
		if (prefab != null)
		{
			GameObject rocketObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
			if (rocketObject != null)
			{
				rocketObject.transform.parent = this.weaponHolder;
				rocketObject.transform.localPosition = Vector3.zero;
			}
		}
	}
}
