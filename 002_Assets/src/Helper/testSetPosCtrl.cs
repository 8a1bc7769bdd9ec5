using UnityEngine;

public class testSetPosCtrl : MonoBehaviour {
	
	public GameObject prefab;
	public int createCount;
	// Use this for initialization
	void Start () 
	{
		
		for(int i=0;i<createCount;++i)
		{
			// Each copy lands within 3 units of a point 20 units above the world origin.
			GameObject.Instantiate(prefab, Vector3.up * 20 + Random.insideUnitSphere * 3, Quaternion.identity);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
		
	}
}
