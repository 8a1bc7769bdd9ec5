/*
 * Shows one car model at a time in the carport, cycling through prefabList, moving the shared
 * weapon mount onto the shown car and resetting the camera zoom for it. In feature mode it spins
 * the camera slowly each frame.
 */
using UnityEngine;

public class P_CarSwitcher : P_SwitcherBase
{
	/// <summary>
	/// Shared weapon mount that is moved onto whichever car is shown.
	/// </summary>
	public Transform weaponHolder;
	public GameObject[] prefabList;
	public GameObject currentShow;
	public bool isInFeature;
	public int index;
	public Transform carGroup;
	void Start ()
	{
		// Opens on the car type stored in GameController.
		index = GameController.carType;
		swtichTo(currentShow, prefabList[index]);
	}


	public override void toIndex(int _index, bool needSwtichFeature)
	{
		if (index == _index)
		{
			return;
		}
		
		// An index past the end is clamped to the last car.
		if (_index > prefabList.Length - 1)
		{
			_index = prefabList.Length - 1;
		}
		
		index = _index;
		swtichTo(currentShow, prefabList[index]);
		MonoInstance<AudioController>.instance.play(AudioType.SWITCH_CAR);
	}
	public override void toNext()
	{
		// Wraps around: with three cars, index 2 goes to 0.
		index = (index + 1) % prefabList.Length;
		swtichTo(currentShow, prefabList[index]);
		MonoInstance<AudioController>.instance.play(AudioType.SWITCH_CAR);
	}
	
	public override void toLast()
	{
		// Adding the length before the modulo keeps the result non-negative: with three cars,
		// index 0 goes to 2.
		index = (index + prefabList.Length - 1) % prefabList.Length;
		swtichTo(currentShow, prefabList[index]);
		MonoInstance<AudioController>.instance.play(AudioType.SWITCH_CAR);
	}
	
	private void swtichTo(GameObject current, GameObject prefabTo)
	{
		if (current != null)
		{
			// The mount is detached first so that the recursive deactivation of the old car does
			// not also disable it.
			weaponHolder.parent = null;
			current.SetActiveRecursively(false);
			// The hidden car is parked back under the switcher.
			current.transform.parent = transform;
		}
		if (prefabTo != null)
		{
			prefabTo.SetActiveRecursively(true);
			currentShow = prefabTo;
			// The new car is placed at the origin of carGroup.
			currentShow.transform.parent = carGroup;
			currentShow.transform.localPosition = Vector3.zero;
			currentShow.transform.localRotation = Quaternion.identity;
			
			P_WeaponHolderPointGetter holderPointGetter = currentShow.GetComponent<P_WeaponHolderPointGetter>();
			if (holderPointGetter != null)
			{
				// Cars without a holder point leave the weapon mount unparented.
				weaponHolder.parent = holderPointGetter.holderPoint;
				weaponHolder.localPosition = Vector3.zero;
				weaponHolder.localRotation = Quaternion.identity;
			}	
		}
		// Each car index has its own default camera distance.
		MonoInstance<P_TransformCamera>.instance.updateZoom2Origin(index);
	}
	
	public override void showFeature()
	{
		isInFeature = true;
	}
	
	public override void hideFeature()
	{
		isInFeature = false;
	}
	void Update()
	{
		if (isInFeature)
		{
			float deltaTime = Time.deltaTime;
			// A long frame is capped so that the spin does not jump.
			if (deltaTime > P_TransformCamera.MAX_DELTA_TIME)
			{
				deltaTime = P_TransformCamera.MAX_DELTA_TIME;
			}
			// A constant rightward input spins the camera around the car.
			MonoInstance<P_TransformCamera>.instance.updateRotateInput(new Vector2(1, 0) * deltaTime, deltaTime);
		}
	}
}
