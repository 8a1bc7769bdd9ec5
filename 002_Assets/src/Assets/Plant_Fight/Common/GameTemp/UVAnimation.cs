/*
 * Scrolls the shared material's texture offset along X, Y or both at xSpeed and ySpeed units per
 * second. It measures time with realtimeSinceStartup, so scrolling continues when Time.timeScale
 * is 0. Because the material is shared, every object using it scrolls, and each instance on it
 * adds its own step.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour {
	public UVDirection uvDirection;
	public float xSpeed;
	public float ySpeed;
	private Material materail;
	
	// Use this for initialization
	void Start () {
		materail = renderer.sharedMaterial;
	}

	void OnEnable()
	{
		// Resetting the clock here keeps the first frame after enabling from jumping by the time
		// spent disabled.
		preRealTime = Time.realtimeSinceStartup;
	}
	
	private float preRealTime;
	// Update is called once per frame
	void Update () {
		float deltaTime = Time.realtimeSinceStartup - preRealTime;
		preRealTime = Time.realtimeSinceStartup;
		
		switch (uvDirection)
		{
		case UVDirection.X:
			float newXOffset = materail.mainTextureOffset.x + xSpeed * deltaTime;
			// Wraps by one unit to keep the offset between -1 and 1; a whole-unit shift leaves a
			// repeating texture looking the same.
			if (newXOffset > 1)
			{
				newXOffset -= 1;
			}
			else if (newXOffset < -1)
			{
				newXOffset += 1;
			}
			materail.mainTextureOffset = new Vector2(newXOffset, materail.mainTextureOffset.y);
			break;
		case UVDirection.Y:
			float newYOffset = materail.mainTextureOffset.y + ySpeed * deltaTime;
			if (newYOffset > 1)
			{
				newYOffset -= 1;
			}
			else if (newYOffset < -1)
			{
				newYOffset += 1;
			}
			materail.mainTextureOffset = new Vector2(materail.mainTextureOffset.x, newYOffset);
			break;
		case UVDirection.XY:
			newXOffset = materail.mainTextureOffset.x + xSpeed * deltaTime;
			if (newXOffset > 1)
			{
				newXOffset -= 1;
			}
			else if (newXOffset < -1)
			{
				newXOffset += 1;
			}
			
			newYOffset = materail.mainTextureOffset.y + ySpeed * deltaTime;
			if (newYOffset > 1)
			{
				newYOffset -= 1;
			}
			else if (newYOffset < -1)
			{
				newYOffset += 1;
			}
			
			materail.mainTextureOffset = new Vector2(newXOffset, newYOffset);
			break;
		}
	}
}
