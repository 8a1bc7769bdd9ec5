/*
 * LateUpdate runs after target moves each frame; it keeps this object flat under target at a fixed
 * height, never rotating.
 */
using UnityEngine;

public class ZombieShadow : MonoBehaviour {
	
	public Transform target ;
	public float height = 0.01f;
	
	void Start () {
	}
	
	void LateUpdate () {
		transform.position = new Vector3(target.position.x, height, target.position.z);
		transform.rotation = Quaternion.identity;
	}
}
