/*
 * Base for UI widgets, combining a global input block, a per-widget block and a special-case
 * block. It runs updateAnim every frame while an animation is active, and has helpers for
 * GUITexture centre positions and for scaling a texture's pixel inset to the screen.
 */
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	/// <summary>
	/// Shared by all widgets; UISwitcher sets it during screen transitions so no widget reacts.
	/// </summary>
	public static bool isAllIgnoreInput;
	public bool isIgnoreInput;

	public bool isExtraIgnoreInput;//特殊情况用来屏蔽输入
	public virtual bool ignoreInput()
	{
		return isAllIgnoreInput||isIgnoreInput||isExtraIgnoreInput;
	}
	
	public bool isAniming;
	public virtual void onStartAnim()
	{
		isAniming=true;
	}
	
	public virtual void onEndAnim()
	{
		isAniming=false;
	}
	
	public virtual void updateAnim()
	{
		
	}
	
	public virtual void init()
	{
		
	}
	
	public virtual void postInit()
	{
		
	}
	
	public virtual void onHide()
	{
		
	}
	
	public void Update()
	{
		// updateAnim runs only between onStartAnim and onEndAnim.
		if(isAniming)
		{
			updateAnim();
		}
	}
	
	/// <summary>
	/// 返回中心点位置
	/// </summary>
	/// <returns>
	/// The center position.
	/// </returns>
	public virtual Vector3 getCenterPos()
	{
		return transform.position;
	}
	
	public Vector3 getGUITextureCenterPos(GUITexture gui)
	{
		// Converts the pixel inset's centre to a screen fraction and adds it to the position.
		// Example: inset x 100 and width 200 on a 1000 px wide screen gives 0.2.
		float x=(gui.pixelInset.width*0.5f+gui.pixelInset.x)/Screen.width;
		float y=(gui.pixelInset.height*0.5f+gui.pixelInset.y)/Screen.height;
		return gui.transform.position+new Vector3(x,y,0);
	}
	
	protected void textureAdaptScale(GUITexture guiTex)
	{
		MyScreen.init();
		// Each call scales the current inset again, so applying it twice to one texture scales it
		// twice.
		float x=guiTex.pixelInset.x*MyScreen.screenScale.x;
		float y=guiTex.pixelInset.y*MyScreen.screenScale.y;
		float width=guiTex.pixelInset.width*MyScreen.screenScale.x;
		float height=guiTex.pixelInset.height*MyScreen.screenScale.y;
		guiTex.pixelInset=new Rect(x,y,width,height);
	}
}
