/*
 * Scrolls the chapter strip one unit per step along x, easing with curve over moveTime seconds in
 * Update. Position 0 is the first chapter and -(chapterCount-1) is the last.
 */
using UnityEngine;

public class UIChapterList : MonoInstance<UIChapterList> {
	public Transform transformRoot;
	public int chapterCount = 4;
	public float moveTime = 1;
	private bool isMoving = false;
	private float startPos;
	private float endPos;
	private float timeFlag;
	public AnimationCurve curve;
	
	void Start () {
		transformRoot = transform;
	}
	
	void Update () {
		if(isMoving) {
			timeFlag += Time.deltaTime;
			// Clamping the time makes the final frame land exactly on curve(1) before movement
			// stops.
			if(timeFlag>moveTime) {
				timeFlag = moveTime;
				isMoving = false;
			}
			transformRoot.position = new Vector3(Mathf.Lerp(startPos, endPos, curve.Evaluate(timeFlag/moveTime)),0,0);
		}
	}

	public bool move2last() {
		if(isMoving) return false;
		// At or right of 0, the first chapter, there is nothing to go back to.
		if(transformRoot.position.x>-1f/1000) return false;
		startPos = transformRoot.position.x;
		endPos = startPos + 1;
		isMoving = true;
		timeFlag = 0;
		return true;
	}

	public bool move2next() {
		if(isMoving) return false;
		// The thousandth tolerance absorbs float drift; e.g. with nine chapters the move is
		// refused below -7.999, so the strip stops at -8.
		if(transformRoot.position.x<-(chapterCount-1)+1f/1000) return false;
		startPos = transformRoot.position.x;
		endPos = startPos - 1;
		isMoving = true;
		timeFlag = 0;
		return true;
	}

	public void showChapter(int index) {
		// Jumps without animation and leaves isMoving unchanged.
		transformRoot.position = new Vector3(-index, 0, 0);
	}
}
