/*
 * Jitters the object every frame by cycling through ten random offsets within a unit sphere,
 * picked once at start, around its starting position.
 */
using UnityEngine;

public class testSetPos : MonoBehaviour
{

	public int childTransCount;
	private int count;
	private Vector3 startPos;
	
	private Vector3[] randomPosList = new Vector3[10];
	
    // Use this for initialization
    void Start()
    {
        childTransCount = GetComponentsInChildren<Transform>().Length;
		for(int i=0;i<randomPosList.Length;++i)
		{
			randomPosList[i] = Random.insideUnitSphere;
		}
		startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
		
		transform.position = randomPosList[count] + startPos;
		count++;
		// Wraps after index 9, so frame 11 reuses the first offset.
		if(count >= 10)
		{
			count = 0;
		}
    }
}
