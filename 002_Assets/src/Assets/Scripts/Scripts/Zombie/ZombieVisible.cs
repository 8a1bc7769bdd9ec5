/*
 * Unity calls these when this object's renderer enters or leaves any camera view, setting
 * zombie.isVisible accordingly.
 */
using UnityEngine;

public class ZombieVisible : MonoBehaviour {
	
	public Zombie zombie;
	
	void OnBecameVisible()
	{
		zombie.isVisible = true;
	}
	
	void OnBecameInvisible()
	{
		zombie.isVisible = false;
	}
}
