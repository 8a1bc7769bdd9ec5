/*
 * Builds lane-shifted walk paths from the transforms in path. path[0] is the birth rectangle: its
 * centre, its forward and right axes, and half of its x and z scale. Every later transform is a
 * key point that can shift along its own forward axis by half its z scale. getRandomPath calls
 * init itself, so it works even before Start.
 */
using UnityEngine;

public class ZombiePath : MonoBehaviour {
	
	public Transform[] path;
	public Vector3 birthCenterPos;
	public Vector3 birthRectForward;
	public Vector3 birthRectRight;
	public float birthForwardHalfSize;
	public float birthRightHalfSize;
	public Vector3[] pathKeyPos;
	public Vector3[] pathKeyForward;
	public float[] pathKeyHalfSize;
	private bool isInit = false;
	
	
	void init () {
		if(isInit){
			return;
		}
		// With fewer than 2 transforms, init stops with isInit false and the key arrays unset.
		if(path.Length < 2){
			Debug.LogError("error path");
			return;
		}
		
		var birth = path[0];
		birthCenterPos = birth.position;
		birthRectForward = birth.forward;
		birthRectRight = birth.right;
		birthForwardHalfSize = birth.localScale.z * 0.5f;
		birthRightHalfSize = birth.localScale.x * 0.5f;
		
		var keyAmounts = path.Length - 1;
		pathKeyPos = new Vector3[keyAmounts];
		pathKeyForward = new Vector3[keyAmounts];
		pathKeyHalfSize = new float[keyAmounts];
		
		Transform tmpT;
		for(int i = 0;i < keyAmounts;i++){
			tmpT = path[i+1];
			pathKeyPos[i] = tmpT.position;
			pathKeyForward[i] = tmpT.forward;
			pathKeyHalfSize[i] = tmpT.localScale.z * 0.5f;
		}
		fixEndKey();
		
		isInit = true;
	}
	
	void Start () {
		init();
	}
	
	void fixEndKey(){
	}
	
	public Vector3[] getRandomPath(out Vector3 birthPoint, float factor){
		init();
		
		// Maps factor from 0..1 to -1..1. For example, 0.75 becomes 0.5. So the birth point and
		// every key point shift by the same share of their own half size, keeping the whole path
		// in one lane.
		factor = (factor - 0.5f) * 2;
		birthPoint = getRandomBirthPos(factor);
		var ret = new Vector3[pathKeyPos.Length];
		for(int i = 0;i < ret.Length;i++){
			ret[i] = pathKeyPos[i] + pathKeyForward[i] * pathKeyHalfSize[i] * factor;
		}
		return ret;
	}
	
	private Vector3 getRandomBirthPos(float factor){
		var r = factor * birthForwardHalfSize;
		// Only the sideways offset inside the birth rectangle is random.
		var right = Random.Range(-birthRightHalfSize, birthRightHalfSize);
		return birthCenterPos + birthRectForward * r + birthRectRight * right;
	}
}
