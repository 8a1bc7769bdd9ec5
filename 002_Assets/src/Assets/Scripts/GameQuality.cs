/*
 * Sorts the device into LOW, MIDDLE or HIGH quality by its longer screen side, worked out once on
 * the first read of qualityLevel: under 800 pixels is LOW, under 1024 is MIDDLE, and anything else
 * is HIGH.
 */
using UnityEngine;

public class GameQuality
{
	private static QualityLevel _qualityLevel;
	private static bool isInit;

	public static QualityLevel qualityLevel
	{
		get
		{
			init();
			return _qualityLevel;
		}
	}

	private static void init()
	{
		if(isInit)
			return;
		
		isInit = true;
	
		calcQualityLevel();
	}

	private static void calcQualityLevel()
	{
		int realWidth = Screen.width;
		int realHeight = Screen.height;
		int length = (realWidth > realHeight) ? realWidth : realHeight;
		if(length < 800)
		{
			_qualityLevel = QualityLevel.LOW;
		}
		else if(length < 1024)
		{
			_qualityLevel = QualityLevel.MIDDLE;
		}
		else
		{
			_qualityLevel = QualityLevel.HIGH;
		}
	}
}
