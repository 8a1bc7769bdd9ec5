/*
 * Accumulates frame time and reports true once per period, letting a caller act at a fixed rate
 * instead of every frame.
 */
using UnityEngine;

public class Regulator {
	float timePeriod;
	float timePeriodInverse ;
	float timeStep;
	
	//constructor
	public Regulator() {
		this.timePeriod	  = 1f;
		this.timePeriodInverse = 1f ;
		this.timeStep = 0.0f;
	}
	
	public Regulator (float timePeriod) {
		this.timePeriod	  = timePeriod;
		this.timePeriodInverse = 1f / timePeriod ;
		this.timeStep = 0.0f;
	}
	
	public void reset () {
		this.timeStep = 0f ;
	}

	public void forceReady () {
		// Pushing the step past the period makes the next isReady call return true for any
		// non-negative delta.
		this.timeStep = this.timePeriod + 1f ;
	}

	public void setTimePeriod (float timePeriod) {
		this.timePeriod = timePeriod ;
		this.timePeriodInverse = 1f / timePeriod ;
	}

	public float getNormalizedTime () {
		return this.timeStep * this.timePeriodInverse ;
	}

	public float getTime () {
		return this.timeStep ;
	}

	//returns true if the current time step matches or exceeds the time period
	public bool isReady(float deltaTime) {
		// Any overshoot is discarded on reset. With period 1 and 0.3 s frames, it fires at 1.2 s
		// and then at 2.4 s.
		this.timeStep += deltaTime;
		if (this.timeStep < this.timePeriod) {
			return false ;
		}

		this.timeStep = 0f ;
		return true;
	}
}
