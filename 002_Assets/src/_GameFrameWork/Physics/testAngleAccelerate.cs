/*
 * Logs the rigidbody's z rotation speed and its change between physics steps, with time slowed to
 * one fifth.
 */
using UnityEngine;

public class testAngleAccelerate : MonoBehaviour {

	public float speed;
	public float accelerate;
	public float preAngle;
	// Use this for initialization
	void Start () 
	{
		Time.timeScale = 0.2f;
		preAngle = transform.eulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void FixedUpdate()
	{
		// Here time is 0.02 × 0.2 = 0.004, so a 1 degree turn between steps reads as 250.
		float time = 0.02f * Time.timeScale;
		float curAngle = rigidbody.rotation.eulerAngles.z;
		float curSpeed = (curAngle - preAngle) / time;
		preAngle = curAngle;
		float curAccelerate = (curSpeed - speed);
		speed = curSpeed;
		Debug.Log("speed:" + speed + "\t\taccelerate:" + accelerate + "\t\taccelerate^:" + (curAccelerate - accelerate));
		accelerate = curAccelerate;
	}
}
