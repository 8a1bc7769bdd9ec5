/*
 * Pulses a GUITexture's alpha from 0 up to 1 and back down to 0 once for each flash() call. Update
 * steps alphaFlag by alphaSpeed per second. reset() snaps the texture to invisible and cancels any
 * pulse.
 */
using UnityEngine;

public class MuzzleFlash : MonoInstance<MuzzleFlash>
{
	public float alphaSpeed = 5.0f;
	private bool isFlash = false;
	private float alphaFlag = 0.0f;
	private bool isAphaUp = false;

	void Start () 
	{
		
	}

	void Update () 
	{
		if(isFlash)
		{
			if(isAphaUp)
			{
				// At the default speed of 5.0, the rise and the fall each take about 0.2 seconds.
				alphaFlag += Time.deltaTime * alphaSpeed;
				if(alphaFlag >= 1.0f)
				{
					alphaFlag = 1.0f;
					isAphaUp = false;
				}
			}else
			{
				alphaFlag -= Time.deltaTime * alphaSpeed;
				if(alphaFlag <= 0.0f)
				{
					alphaFlag = 0.0f;
					isFlash = false;
				}
			}
			guiTexture.color = MathHelper.setAlpha(guiTexture.color, alphaFlag);
		}			
	}

	public void flash()
	{
		isFlash = true;
		isAphaUp = true;
	}

	public void reset()
	{
		guiTexture.color = MathHelper.setAlpha(guiTexture.color, 0.0f);
		alphaFlag = 0.0f;
		isFlash = false;
		isAphaUp = true;
	}
}
