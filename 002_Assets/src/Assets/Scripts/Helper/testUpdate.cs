/*
 * The first instance to start clones its own object 1000 times; the static flag stops the clones
 * from cloning again.
 */
using UnityEngine;

public class testUpdate : CollideObject 
{
	private static bool hasInit = false;
	private int count;
	
	void Start()
	{
		if(!hasInit)
		{
			hasInit = true;
			for(int i=0;i<1000;++i)
			{
				GameObject.Instantiate(gameObject);
			}
		}
	}
	
	void Update()
	{
		dosth();
	}
	
	private void dosth()
	{
		for(int i=0;i<200;++i)
		{
			count++;
		}
	}
}
