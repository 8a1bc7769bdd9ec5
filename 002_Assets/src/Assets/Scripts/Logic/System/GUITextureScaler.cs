/*
 * Once in Awake, after MyScreen.init(), scales the attached GUITexture's pixel inset by
 * MyScreen.screenScale. getCenterPos turns the inset's center into a fraction of the screen and
 * adds it to the transform position.
 */
using UnityEngine;

public class GUITextureScaler : UnityEngine.MonoBehaviour
{
	void Awake()
	{
		MyScreen.init();
		if(guiTexture)
		{
			float x = guiTexture.pixelInset.x * MyScreen.screenScale.x;
			float y = guiTexture.pixelInset.y * MyScreen.screenScale.y;
			float width = guiTexture.pixelInset.width * MyScreen.screenScale.x;
			float height = guiTexture.pixelInset.height * MyScreen.screenScale.y;
			guiTexture.pixelInset = new Rect(x, y, width, height);
		}
	}
	
	public Vector3 getCenterPos()
	{
		float x = (guiTexture.pixelInset.width * 0.5f + guiTexture.pixelInset.x) / Screen.width;
		float y = (guiTexture.pixelInset.height * 0.5f + guiTexture.pixelInset.y) / Screen.height;

		return transform.position + new Vector3(x, y, 0);
	}
}
