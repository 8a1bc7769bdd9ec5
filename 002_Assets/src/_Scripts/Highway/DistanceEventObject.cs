/*
 * Counts a distance down by the movement it is fed and reports when that distance is passed. reset
 * rearms it from getNextDistance when one is set, and otherwise from the starting value.
 */
using UnityEngine;

public class DistanceEventObject
{
	public delegate void DistanceEvent();
	public delegate float GetNextDistanceMethod();

	public DistanceEvent onDistance;
	public bool enabled = true;
	public GetNextDistanceMethod getNextDistance;
	public bool isOnceNotify;
	
	public float distanceFlag;
	public float originDistance;//原始值

	public DistanceEventObject(DistanceEvent _onDistance, float _distance, bool _isOnceNotify){
		
		onDistance = _onDistance;
		distanceFlag = _distance;
		originDistance = distanceFlag;
		isOnceNotify = _isOnceNotify;
	}
	
	public DistanceEventObject(DistanceEvent _onDistance, float _distance, bool _isOnceNotify, GetNextDistanceMethod _getNextDistance){
		onDistance = _onDistance;
		distanceFlag = _distance;
		originDistance = distanceFlag;
		isOnceNotify = _isOnceNotify;
		getNextDistance = _getNextDistance;
	}

	/// <summary>
	/// A disabled object neither counts nor fires. It fires only once the value drops strictly
	/// below zero: a flag of 10 with moves of 4 goes 6, 2, then -2 and returns true.
	/// </summary>
	public bool isReady(float deltaMove){
	
		if(!enabled){
			return false;
		}
		distanceFlag -= deltaMove;
		if( distanceFlag < 0){
		
			return true;
		}
		return false;
	}
	
	public void reset(){
	
		
		if(getNextDistance != null){
			
			distanceFlag = getNextDistance();
		}else{

			distanceFlag = originDistance;
		}
		
		
	}
	
}
