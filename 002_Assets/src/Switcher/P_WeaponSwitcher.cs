/*
 * Shows one gun or rocket model at a time, picked by index from prefabList. swtichTo hides the
 * current object and parents it back under the switcher, then activates the target under
 * parentHolder at zero local position and rotation. The list entries themselves are moved, not
 * copied. Start picks the selected gun or rocket type. toNext and toLast wrap and play a sound,
 * while toIndex can also aim the feature camera at the model and raise its render queue, which
 * hideFeature restores.
 */
using UnityEngine;

public class P_WeaponSwitcher : P_SwitcherBase {
	
	public bool isGun;
	
	public GameObject[] prefabList;
	
	// current show object
	public GameObject currentShow;
	
	public Transform parentHolder;
	
	public int index = 0;
	
	public float featureDistanceFactor = 1.5f;
	public float featureLookForwardFacor = 0.8f;
	public float featurePosUpBy = 0.2f;
	
	void Start () {	
		if (isGun) {
			index = GameController.gunType;
		}  else {
			index = GameController.rocketType;
		}
		
		swtichTo(currentShow, prefabList[index]);
		
	}
	
	void Update () {
		
	}
	
	public override void toIndex(int _index, bool needSwtichFeature) {
		// The same index returns early, with no sound and no camera move. An index past the end is
		// clamped to the last entry.
		if (index == _index) {
			return;
		}
		if (needSwtichFeature) {
			
			// The outgoing model's render queue goes back to 2000 before the model is hidden.
			Renderer ren = currentShow.GetComponentInChildren<Renderer>();
			if (ren != null && needSwtichFeature) {
				ren.material.renderQueue = 2000;
			}
		}
		if (_index > prefabList.Length - 1) {
			_index = prefabList.Length - 1;
		}
		index = _index;
		swtichTo(currentShow, prefabList[index]);
		
		MonoInstance<AudioController>.instance.play(AudioType.SWITCH_WEAPON);
		
		if (needSwtichFeature) {
			Renderer ren = currentShow.GetComponentInChildren<Renderer>();
			if (ren != null) {
				// Camera pose: with the default factor, the direction is forward times 0.8 minus
				// right times 0.2, normalised. The distance is the half-diagonal of the bounds
				// times 1.5, giving 1.5 units for a half-diagonal of 1. The position is then
				// raised 0.2 up and the camera looks at the centre of the bounds.
				float distance = ren.bounds.extents.magnitude;
				Vector3 dirFowward = ren.transform.forward * featureLookForwardFacor - ren.transform.right * (1.0f - featureLookForwardFacor);
				dirFowward = dirFowward.normalized;
				Vector3 pos = ren.bounds.center + dirFowward * distance * featureDistanceFactor;
				pos += Vector3.up * featurePosUpBy;
				
				Quaternion quat = Quaternion.LookRotation(ren.bounds.center - pos);
				MonoInstance<P_TransformCamera>.instance.toNextFeature(pos, quat);
				ren.material.renderQueue = 3100;
			}
		}
		
		
		
	}
	
	public override void toNext() {
		// Wraps in both directions: with three entries, index 2 goes to 0, and toLast takes 0 to
		// 2.
		index = (index +1) % prefabList.Length;
		swtichTo(currentShow, prefabList[index]);
		MonoInstance<AudioController>.instance.play(AudioType.SWITCH_WEAPON);
	}
	
	public override void toLast() {
		index = (index + prefabList.Length - 1) % prefabList.Length;
		swtichTo(currentShow, prefabList[index]);
		MonoInstance<AudioController>.instance.play(AudioType.SWITCH_WEAPON);
	}
	
	public void swtichTo(GameObject current, GameObject prefabTo) {
		
		if (current != null) {
			current.SetActiveRecursively(false);
			current.transform.parent = transform;
		}
		
		if (prefabTo != null) {
			prefabTo.SetActiveRecursively(true);
			
			currentShow = prefabTo;
			
			currentShow.transform.parent = parentHolder;
			
			currentShow.transform.localPosition = Vector3.zero;
			currentShow.transform.localRotation = Quaternion.identity;
		}
	}
	
	public override void showFeature() {
		Renderer ren = currentShow.GetComponentInChildren<Renderer>();
		if (ren != null) {
			
			float distance = ren.bounds.extents.magnitude;
			Vector3 dirFowward = ren.transform.forward * featureLookForwardFacor - ren.transform.right * (1.0f - featureLookForwardFacor);
			dirFowward = dirFowward.normalized;
			Vector3 pos = ren.bounds.center + dirFowward * distance * featureDistanceFactor;
			pos += Vector3.up * featurePosUpBy;
			
			Quaternion quat = Quaternion.LookRotation(ren.bounds.center - pos);
			MonoInstance<P_TransformCamera>.instance.toFeature(pos, quat);
			ren.material.renderQueue = 3100;
		}
		
	}
	public override void hideFeature() {
		Renderer ren = currentShow.GetComponentInChildren<Renderer>();
		if (ren != null) {
			ren.material.renderQueue = 2000;
		}
		MonoInstance<P_TransformCamera>.instance.backToNormal();
	}
}
