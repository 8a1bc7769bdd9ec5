/*
 * Samples an AnimationCurve once at construction into divideCount + 1 evenly spaced values between
 * its first and last key times. evaluate answers by table lookup, either stepped or linearly
 * interpolated, and getFirstTimeByValue scans the samples segment by segment. A curve with no keys
 * marks the instance unusable, and the two methods then return 0 and -1.
 */
using UnityEngine;

public class MyCurve {
	private AnimationCurve curve;
	private float[] values;
	private float startTime;
	private float endTime;
	private bool isInterpolant;

	private float divideUnitTime;
	private int divideCount = 60;

	private bool isCurveAvailable = true;

	public MyCurve( AnimationCurve _curve ){
		curve = _curve;
		divide();
	}
	public MyCurve( AnimationCurve _curve , bool _isInterpolant ){
		curve = _curve;
		isInterpolant = _isInterpolant;
		divide();
	}
	public MyCurve( AnimationCurve _curve  , int _divideCount){
		curve = _curve;
		divideCount = _divideCount;
		divide();
	}
	public MyCurve( AnimationCurve _curve  , int _divideCount , bool _isInterpolant){
		curve = _curve;
		divideCount = _divideCount;
		isInterpolant = _isInterpolant;
		divide();
	}




	#region public method
	public float evaluate( float time ){
		if( !isCurveAvailable){
			return 0;
		}
		// Times within 0.01 of the last key, or beyond it, return the final sample directly.
		if( time > endTime - 0.01f ){
			return values[divideCount];
		}
		// Maps time to a fractional sample index; for example, keys from 0 to 2 with 60 divisions
		// turn 0.5 into 15.
		time = (time - startTime) / getTimeLength() * divideCount;

		if( isInterpolant ){
			int floorIndex = (int)time;
			float delta = time - floorIndex;
			return Mathf.Lerp( values[floorIndex] , values[floorIndex+1] , delta);
		}else{
			int floorIndex = (int)time;
			return values[floorIndex];
		}
	}

	
	public float getTimeLength(){
		return endTime - startTime;
	}

	/// <summary>
	/// 通过值获取第一次为这个值的时间
	/// </summary>
	/// <returns>The first time by value.</returns>
	/// <param name="val">Value.</param>
	public float getFirstTimeByValue( float val ){
		if( !isCurveAvailable){
			return -1;
		}
		// Finds the first segment whose two samples bracket val, whether the curve is rising or
		// falling there, and interpolates inside it. For example, samples 0 and 10 with unit time
		// 0.1 place val 5 at the segment start plus 0.05. It returns -1 if val is never reached.
		for( int i = 0 ; i < values.Length - 1 ; i++ ){
			if( val >= values[i] ){
				if( val <= values[i+1]){
					float valTimeBase = startTime + i * divideUnitTime;
					if( values[i+1] == values[i] ){
						return valTimeBase;
					}
					return valTimeBase +  (val - values[i]) / ( values[i+1] - values[i]) * divideUnitTime;
				}
			}else{
				if( val >= values[i+1] ){
					float valTimeBase = startTime + i * divideUnitTime;
					return valTimeBase +  (val - values[i]) / ( values[i+1] - values[i]) * divideUnitTime;
				}
			}
		}
		return -1;
	}

	#endregion


	#region private method
	private void divide(){
		//divideCount+1
		if( curve.keys.Length == 0 ){
			isCurveAvailable = false;
			return;
		}
		values = new float[divideCount+1];

		startTime = curve.keys[0].time;
		endTime = curve.keys[curve.keys.Length-1].time;
		// One step between samples; for example, keys at 0 and 2 with 60 divisions give 1/30.
		divideUnitTime = ( endTime - startTime ) / divideCount;
		for( int i = 0 ; i < values.Length ; i++){
			values[i] = curve.Evaluate( startTime + divideUnitTime * i );
		}
	}
	#endregion
}
