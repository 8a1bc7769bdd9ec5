/*
 * Base for states run by StateMachine<T>. Every hook is an empty virtual that receives the owner,
 * so a subclass overrides only the events it handles.
 */
using UnityEngine;


/**
 * 状态类
 */
public class State<T> {

	public State () {
		
	}

	public virtual void enter (T owner) {
		
	}

	public virtual void exit (T owner) {
		
	}

	//状态中自身寿命的演算
	public virtual void update(T owner, float deltaTime)
	{
		
	}

	public virtual void onMessage (T owner, Telegram telegram) {
		
	}

	public virtual void onButtonDown (T owner, MyButton bt) {

	}

	public virtual void onButtonUp (T owner, MyButton bt) {

	}

	public virtual void onButtonClick (T owner, MyButton bt) {

	}

	//如果要退出游戏，那么返回true
	public virtual bool onBackPress (T owner) {
		return true ;
	}

	public virtual void onHomePress (T owner) {

	}
}
