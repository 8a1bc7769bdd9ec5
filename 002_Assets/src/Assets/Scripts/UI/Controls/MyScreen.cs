/*
 * Caches, on the first init, the ratio of the screen to the 800x480 layout and the reciprocals of
 * the screen size. The values are read as they were then. Any later call does nothing.
 */
using UnityEngine;

// 屏幕适配：界面按800x480布局，screenScale为实际屏幕与布局尺寸之比
public static class MyScreen
{
	public const float DESIGN_WIDTH = 800f;
	public const float DESIGN_HEIGHT = 480f;

	public static Vector2 screenScale = Vector2.one;
	public static float inverseWidth;
	public static float inverseHeight;
	private static bool isInit = false;

	public static void init()
	{
		if(isInit) return;
		isInit = true;

		// A 1600x960 screen gives (2,2).
		screenScale = new Vector2(Screen.width / DESIGN_WIDTH, Screen.height / DESIGN_HEIGHT);
		inverseWidth = 1f / Screen.width;
		inverseHeight = 1f / Screen.height;
	}
}
