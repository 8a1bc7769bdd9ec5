/*
 * Holds one current State<T> for an owner and forwards ticks, messages, button, back and home
 * events to it, doing nothing when no state is set. changeState calls exit on the old state, then
 * enter on the new one. It remembers the old state for backToPreState and restarts timeInState,
 * which update advances after the state's own update. initState sets a state without calling exit
 * and clears the previous state.
 */
using UnityEngine;

/**
 * 状态的状态机 <br>
 * 0925修改加入时间状态寿命
 */
public class StateMachine<T> {

	private T owner ;

	private State<T> currentState ;

	private State<T> preState ;

	public float timeInState ;


	public StateMachine (T _owner) {
		owner = _owner ;
		currentState = null ;
		preState = null ;
	}

	public void update(float deltaTime)
	{
		if (this.currentState != null)
		{
			this.currentState.update(this.owner, deltaTime) ;
		}
		// Time accrues even while no state is set.
		this.timeInState += deltaTime ;
	}

	public void handleMessage (Telegram telegram) {
		if (currentState != null) {
			currentState.onMessage(owner, telegram) ;
		}
	}

	public void initState (State<T> newState) {
		if (newState == null) {
			Debug.LogError("null state") ;
			return ;
		}

		currentState = newState ;
		currentState.enter(this.owner) ;
		preState = null ;
		timeInState = 0 ;
	}

	//从当前状态转到新的状态
	public void changeState (State<T> newState) {
		if (newState == null) {
			Debug.LogError("null state") ;
			return ;
		}

		// Re-entering the current state is refused, so enter and exit are not re-run and
		// timeInState keeps counting.
		if (newState == this.currentState)
		{
			Debug.LogWarning("new state == current state, " + newState ) ;
			return ;
		}

		preState = currentState ;

		if (this.currentState != null)
		{
			this.currentState.exit(this.owner) ;
		}
		
		this.currentState = newState ;

		if (this.currentState != null)
		{
			this.currentState.enter(this.owner) ;
		}

		this.timeInState = 0 ;
	}

	public void backToPreState () {
		if (preState == currentState) {
			Debug.LogError("prestate == currentState") ;
		}
		// With no previous state, changeState logs the null error and nothing changes. Otherwise
		// the old state becomes preState again, so repeated calls toggle between the two states.
		this.changeState(preState) ;
	}

	public bool isInState (State<T> state) {
		if (state == currentState) {
			return true ;
		} else {
			return false ;
		}
	}

	public bool isPreState (State<T> state) {
		if (this.preState == state){
			return true ;
		} else {
			return false ;
		}
	}

	public void handleButtonDown (MyButton bt) {
		if (this.currentState != null)
		{
			this.currentState.onButtonDown(this.owner, bt) ;
		}
	}

	public void handleButtonUp (MyButton bt) {
		if (this.currentState != null) {
			this.currentState.onButtonUp(this.owner, bt) ;
		}
	}

	public void handleButtonClick (MyButton bt) {
		if (this.currentState != null)
		{
			this.currentState.onButtonClick(this.owner, bt) ;
		}
	}

	public bool handleBackPress () {
		if (this.currentState != null) {
			return this.currentState.onBackPress(this.owner) ;
		}

		// With no state, a back press reports true.
		return true ;
	}

	public void handleHomePress () {
		if (this.currentState != null) {
			this.currentState.onHomePress(this.owner) ;
		}
	}

}
