/*
 * Base weapon emitter holding the input hook, reload time and state. It runs one-time init on show
 * and records when it was hidden so subclasses can credit reload time spent while hidden. Fire,
 * ammo and reload hooks are empty for subclasses to override.
 */
using UnityEngine;

public class Emitter : MonoBehaviour
{
	public EmitterInput emitterInput;
	public float loadingTime=2;
	
	public EmitterState state;
	public float timeFlag;
	public float hideTime;
	
	public bool isInit;
	
	protected virtual void init()
	{
		// Guarded so repeated show calls initialise only once.
		if(isInit)
		{
			return;
		}
		isInit=true;
	}
	
	public virtual void reset()
	{
		state=EmitterState.NULL;
		timeFlag=0;
	}
	
	public virtual void onStartPersistEmit()
	{
		
	}
	
	public virtual void onEndPersistEmit()
	{
		
	}
	
	public virtual void onSingleEmit()
	{
		
	}
	
	public virtual void onAddAmmo(int count)
	{
		
	}
	
	public void changeState(EmitterState newState)
	{
		state=newState;
	}
	
	public virtual void show()
	{
		enabled=true;
		init();
	}
	
	public virtual void hide()
	{
		enabled=false;
		// Subclasses read this in show to add the time passed while hidden to an unfinished
		// reload.
		hideTime=Time.time;
		MonoInstance<WeaponReloadView>.instance.hide();
	}
	
	public virtual void reload()
	{

	}
	
	public virtual void forceEmit()
	{
		
	}
	
	public virtual int getPropertyAmounts()
	{
		// Default property amount of 1 for emitters that do not override it.
		return 1;
	}
}
