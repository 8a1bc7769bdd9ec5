/*
 * Holds one tutorial step's settings: the text, the pause flag, the operation and highlight types,
 * the linked tutorial types, and the show and hide durations. The parameterless constructor keeps
 * every field default, so both durations stay at 1.0.
 */
using UnityEngine;

public class TutorialData
{
	public string describe = null;
	public bool isPause = false;
	public TutorialOperationType operationType = TutorialOperationType.TAP_SCEEN;
	public TutorialHighlightType highlightType = TutorialHighlightType.FINGER_DOWN;
	public TutorialType nextTutorial = TutorialType.NULL_STAR;
	public TutorialType needAfterTutorial = TutorialType.NULL_STAR;
	public float showTime = 1.0f;
	public float hideTime = 1.0f;

	public TutorialData()
	{
		
	}

	public TutorialData(string _describe, bool _isPause, TutorialOperationType _operationType, 
	                    TutorialHighlightType _highlightType, TutorialType _nextTutorial, 
	                    TutorialType _needAfterTutorial,
	                    float _showTime, float _hideTime)
	{
		describe = _describe;
		isPause = _isPause;
		operationType = _operationType;
		highlightType = _highlightType;
		nextTutorial = _nextTutorial;
		needAfterTutorial = _needAfterTutorial;
		showTime = _showTime;
		hideTime = _hideTime;
		// The durations are capped, so passing 1.0 and 1.0 here gives showTime 0.8 and hideTime
		// 0.5.
		if(hideTime > 0.5f)
		{
			hideTime = 0.5f;
		}
		if(showTime > 0.8f)
		{
			showTime = 0.8f;
		}
	}
}
