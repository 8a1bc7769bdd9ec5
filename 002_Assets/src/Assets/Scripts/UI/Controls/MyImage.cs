/*
 * Scales its GUITexture's pixel inset by MyScreen.screenScale exactly once, on Awake or the first
 * init() call. It also exposes the shared center-position helper and a texture setter.
 */
using UnityEngine;

public class MyImage : UIWidget 
{
	private bool isInit = false;

	void Awake () 
	{
		init();
	}

	public override void init()
	{
		if(isInit) return;
		isInit = true;

		MyScreen.init();
		float x = guiTexture.pixelInset.x * MyScreen.screenScale.x;
		float y = guiTexture.pixelInset.y * MyScreen.screenScale.y;
		float width = guiTexture.pixelInset.width * MyScreen.screenScale.x;
		float height = guiTexture.pixelInset.height * MyScreen.screenScale.y;
	
		guiTexture.pixelInset = new Rect(x, y, width, height);
	}
	
	public override Vector3 getCenterPos()
	{
		return getGUITextureCenterPos(guiTexture);
	}

	public void setTexture(Texture t)
	{
		guiTexture.texture = t;
	}
}
