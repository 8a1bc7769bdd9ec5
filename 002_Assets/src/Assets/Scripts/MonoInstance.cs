/*
 * Base for scene singletons: Awake publishes the first component of type T and only warns for
 * later duplicates. OnDestroy clears the static field only when the destroyed component is the
 * published one.
 */
using UnityEngine;

public class MonoInstance<T> : MonoBehaviour where T:MonoInstance<T> {
	public static T instance;
	public void Awake(){
		if( instance != null && instance != this ){
			Debug.LogWarning( instance.name + " instance should be singleton!");
			return;
		}
		instance = (T)this;
	}

	public void OnDestroy(){
		if( instance == this ){
			instance = null;
		}
	}
}
