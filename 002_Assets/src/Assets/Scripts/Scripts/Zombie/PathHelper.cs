/*
 * Walks a zombie along key points: setPath targets the first point, and the caller checks
 * isArriveTarget and calls setToNext until isFinish. The previous point is kept so that
 * overshooting a target also counts as arriving.
 */
using UnityEngine;

//僵尸路径：依次走向路径上的关键点，最后一个点为终点(车旁)
public class PathHelper {
	
	const float ARRIVE_DISTANCE = 0.5f;
	
	public Vector3 targetPos;
	private Vector3[] keyPosList;
	private int currentIndex;
	private Vector3 lastPos;//上一个点，判断是否越过目标点
	
	public void setPath(Vector3[] _keyPosList, Vector3 startPos){
		keyPosList = _keyPosList;
		currentIndex = 0;
		lastPos = startPos;
		targetPos = keyPosList[0];
	}
	
	//接近目标点或已越过目标点
	public bool isArriveTarget(Vector3 pos){
		Vector3 toTarget = targetPos - pos;
		if(toTarget.sqrMagnitude < ARRIVE_DISTANCE * ARRIVE_DISTANCE){
			return true;
		}
		// A dot product ≤ 0 means pos is past the plane through the target that is perpendicular
		// to the last segment. Example: from (0,0,0) to (10,0,0), pos (11,0,0) gives -10, so the
		// target counts as reached.
		return Vector3.Dot(toTarget, targetPos - lastPos) <= 0;
	}
	
	public bool isFinish(){
		// This becomes true once the target is the last point, so setToNext must not be called
		// after that.
		return currentIndex >= keyPosList.Length - 1;
	}
	
	public void setToNext(){
		lastPos = targetPos;
		currentIndex++;
		targetPos = keyPosList[currentIndex];
	}
	
	public Vector3 getEndPos(){
		return keyPosList[keyPosList.Length - 1];
	}
}
