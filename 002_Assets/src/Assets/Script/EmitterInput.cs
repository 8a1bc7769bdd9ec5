/*
 * Routes fire input to the emitter field. The on-screen button's press and release start and stop
 * sustained fire, and a click fires once. updateWindowInput maps left-mouse down and up the same
 * way. disableInput and enableInput switch the button's state, which emitters use to block firing
 * during reloads.
 */
using UnityEngine;
 
public class EmitterInput : MonoBehaviour {
    public MyButton btEmit;
    public Emitter emitter;
 
 
    void Start() {
        if (btEmit != null) {
            btEmit.registerButtonDownEvent(new MyButton.ButtonEvent(onEmitBtDown));
            btEmit.registerButtonUpEvent(new MyButton.ButtonEvent(onEmitBtUp));
            btEmit.registerButtonClickEvent(new MyButton.ButtonEvent(onEmitBtClick));
        }
    }
 
    void Update() {
    }
 
 
    public void onEmitBtDown(MyButton bt) {
        emitter.onStartPersistEmit();
    }
 
    public void onEmitBtUp(MyButton bt) {
        emitter.onEndPersistEmit();
    }
 
    public void onEmitBtClick(MyButton bt) {
        emitter.onSingleEmit();
    }
    

    /// <summary>
    /// Always returns false, whether or not a mouse event was handled.
    /// </summary>
    public bool updateWindowInput() {
      if(Input.GetMouseButtonDown(0)){
    		emitter.onStartPersistEmit();
    	} else if (Input.GetMouseButtonUp(0)) {
    		 emitter.onEndPersistEmit();
    	}
 
        return false;
    }
    
    public void disableInput() {
        btEmit.setState(ButtonState.Disable);
    }

    public void enableInput() {
        btEmit.setState(ButtonState.Normal);
    }
}
