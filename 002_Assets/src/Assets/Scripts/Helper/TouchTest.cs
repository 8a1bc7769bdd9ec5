/*
 * Logs each touch's finger id as it begins, ends or is canceled, every frame, stamped with real
 * time since startup so the timing ignores time scaling.
 */
using UnityEngine;

public class TouchTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0;i<Input.touchCount;i++)
		{
			Touch t = Input.GetTouch(i);
			if(t.phase == TouchPhase.Began)
			{
				// Only the Began log also reports how many touches are down.
				Debug.Log("****touch "+t.fingerId+":Began. " + "at time:" + Time.realtimeSinceStartup + "; touchcount:" + Input.touchCount);
			}
			if(t.phase == TouchPhase.Ended)
			{
				Debug.Log("****touch "+t.fingerId+":Ended. " + "at time:" + Time.realtimeSinceStartup);
			}
			if(t.phase == TouchPhase.Canceled)
			{
				Debug.Log("****touch "+t.fingerId+":Canceled. " + "at time:" + Time.realtimeSinceStartup);
			}
		}
	}
}
