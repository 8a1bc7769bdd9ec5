/*
 * Turns a GUITexture widget into a button. Each frame, Update reads touches on Android or the
 * mouse elsewhere, tests the pointer against the button's pixel rectangle, and moves state between
 * Normal and Pressed. Each state change swaps the look according to activedType and fires the
 * registered down, up, click and drag callbacks. A finger that presses a multi-touch button is
 * locked through TouchHelper, so other multi-touch buttons skip that finger until it is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyButton : UIWidget
{
	public ButtonActivedType activedType = ButtonActivedType.None;
	private Texture normalTexture = null;
	public Texture activatedTexture = null;
	public Vector3 activedScale = Vector3.zero;
	public Color32 activedColor = new Color32(128, 128, 128, 128);
	public Color32 normalColor = new Color32(128, 128, 128, 128);
	public float offset = 0.0f;
	/// <summary>
	/// Becomes true on the first click and is cleared here only when switching to Disable.
	/// </summary>
	public bool isClick = false;
	private bool isTouchEnter = false;
	public bool isMultiTouch = false;
	private bool isDraging = false;
	/// <summary>
	/// Last pointer position in pixels while a drag is in progress.
	/// </summary>
	public Vector2 dragPos = Vector2.zero;
	/// <summary>
	/// normalPixelInset is also the hit rectangle used by isPosIn, and activatedPixelInset is the
	/// same rect moved up by offset pixels.
	/// </summary>
	private Rect normalPixelInset;
	private Rect activatedPixelInset;
	private bool isInit = false;
	private Vector3 normalScale;

	public ButtonState state = ButtonState.Normal;

	private List<ButtonEvent> onButtonDownList = null;
	private List<ButtonEvent> onButtonUpList = null;
	private List<ButtonEvent> onButtonClickList = null;
	private List<ButtonEvent> onButtonDragStartList = null;
	private List<ButtonEvent> onButtonDragEndList = null;
	private List<ButtonEvent> onButtonDragCancelList = null;
	public bool isPressSound = false;
	/// <summary>
	/// When set, hit tests and center positions map the transform through this camera's viewport
	/// rect.
	/// </summary>
	public Camera renderCamera = null;
	public bool isDisableChangeFace = false;

	/// <summary>
	/// Clears the ignore flag, drops any finger lock and forgets the current press, but leaves the
	/// visual state as it is.
	/// </summary>
	public void resetState()
	{
		isIgnoreInput = false;
		releaseTouch();
		isTouchEnter = false;
	}

	public void resetToNormal()
	{
	}

	/// <summary>
	/// Going from Pressed to Normal here fires the button-up callbacks, and the finger lock is then
	/// dropped so a hidden button holds no touch.
	/// </summary>
	public override void onHide()
	{
		if(state == ButtonState.Pressed)
			setState(ButtonState.Normal);
		isTouchEnter = false;
		releaseTouch();
	}

	/// <summary>
	/// -1 means this button holds no finger lock.
	/// </summary>
	[HideInInspector] int fingerId = -1;

	/// <summary>
	/// Any finger already held is released before the new one is locked, so the button keeps at
	/// most one lock in TouchHelper.
	/// </summary>
	private void lockTouch(int _fingerId)
	{
		if(fingerId != -1)
		{
			if(TouchHelper.instance != null)
				TouchHelper.instance.releaseTouch(fingerId);
		}
		fingerId = _fingerId;
		if(TouchHelper.instance != null)
		{
			TouchHelper.instance.lockTouch(fingerId);		
		}
	}

	private void releaseTouch()
	{
		if(fingerId != -1)
		{
			if(TouchHelper.instance != null)
				TouchHelper.instance.releaseTouch(fingerId);
		}
		fingerId = -1;
	}

	private bool isTouchLocked(int id)
	{
		// Without a TouchHelper, no finger counts as locked.
		if(TouchHelper.instance == null)
			return false;
		return TouchHelper.instance.isTouchLocked(id);
	}

	// Update is called once per frame
	void Update () 
	{
		base.Update();
		if(ignoreInput()) return;

		if(state == ButtonState.Disable) return;

		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.touchCount > 0)
			{
				// Single-touch mode looks only at the first touch and ignores locks.
				if(!isMultiTouch)
				{
					touchBehaviour(Input.GetTouch(0));
				}else
				{
					bool isInput = false;
					for(int i=0; i<Input.touchCount; ++i)
					{
						Touch touch = Input.GetTouch(i);
						if(touch.fingerId > 10) continue;
						// With no finger held, the first unlocked touch the button accepts takes
						// it, because a Began inside the rect locks that finger in touchBehaviour.
						if(fingerId == -1)
						{
							if(!isTouchLocked(touch.fingerId))
							{
								if(touchBehaviour(touch))
								{
									isInput = true;
									break;
								}
							}
						}else if(Input.GetTouch(i).fingerId == fingerId)
						{
							// Once a finger is held, only that finger is processed; if
							// touchBehaviour rejects it, the button returns to Normal and stops
							// tracking the press.
							if(touchBehaviour(touch))
							{
								isInput = true;
							}
							else
							{
								setState(ButtonState.Normal);
								isTouchEnter = false;
							}
							break;
						}
					}
					// If no touch was handled this frame, for example when the held finger is no
					// longer listed, the lock is released.
					if(!isInput)
					{
						releaseTouch();
					}
				}
			}
		}else
		{
			// Other platforms use the left mouse button in place of touches.
			updateWindowsInput();
		}
	}
	
	public void registerButtonDownEvent(ButtonEvent buttonEvent)
	{
		if(onButtonDownList == null)
		{
			onButtonDownList = new List<ButtonEvent>();
		}
		registerButtonEventImp(onButtonDownList, buttonEvent);
	}
	
	public void registerButtonUpEvent(ButtonEvent buttonEvent)
	{
		if(onButtonUpList == null)
		{
			onButtonUpList = new List<ButtonEvent>();
		}
		registerButtonEventImp(onButtonUpList, buttonEvent);
	}

	public void registerButtonClickEvent(ButtonEvent buttonEvent)
	{
		if(onButtonClickList == null)
		{
			onButtonClickList = new List<ButtonEvent>();
		}
		registerButtonEventImp(onButtonClickList, buttonEvent);
	}

	public List<ButtonEvent> getButtonClickEventList()
	{
		return onButtonClickList;
	}

	public void removeButtonClickEvent(ButtonEvent buttonEvent)
	{
		if(onButtonClickList != null)
		{
			removeButtonEventImp(onButtonClickList, buttonEvent);
		}
	}

	public void registerButtonDragStartEvent(ButtonEvent buttonEvent)
	{
		if(onButtonDragStartList == null)
		{
			onButtonDragStartList = new List<ButtonEvent>();
		}
		registerButtonEventImp(onButtonDragStartList, buttonEvent);
	}

	public void registerButtonDragEndEvent(ButtonEvent buttonEvent)
	{
		if(onButtonDragEndList == null)
		{
			onButtonDragEndList = new List<ButtonEvent>();
		}
		registerButtonEventImp(onButtonDragEndList, buttonEvent);
	}

	public void registerButtonDragCancelEvent(ButtonEvent buttonEvent)
	{
		if(onButtonDragCancelList == null)
		{
			onButtonDragCancelList = new List<ButtonEvent>();
		}
		registerButtonEventImp(onButtonDragCancelList, buttonEvent);
	}

	/// <summary>
	/// Null and duplicate callbacks are ignored, so a delegate registered twice still fires once
	/// per event.
	/// </summary>
	private void registerButtonEventImp(List<ButtonEvent> eventList, ButtonEvent buttonEvent)
	{
		if(buttonEvent != null && !eventList.Contains(buttonEvent))
		{
			eventList.Add(buttonEvent);
		}
	}

	private void removeButtonEventImp(List<ButtonEvent> eventList, ButtonEvent buttonEvent)
	{
		if(buttonEvent != null)
		{
			eventList.Remove(buttonEvent);
		}
	}

	/// <summary>
	/// Callbacks run in registration order, and a list that was never created means there are no
	/// listeners.
	/// </summary>
	private void sendButtonEvent(List<ButtonEvent> eventList)
	{
		if(eventList != null)
		{
			foreach(ButtonEvent e in eventList)
			{
				e(this);
			}
		}
	}

	public delegate void ButtonEvent(MyButton bt);

	/// <summary>
	/// Runs once: adapts the texture scale, then records the normal texture and inset that
	/// setNormal restores. The pressed inset is the same rect shifted by offset, so inset y 10 with
	/// offset -2 gives 8.
	/// </summary>
	public override void init()
	{		
		if(!isInit)
		{
			if(!guiTexture)
			{
				Debug.LogError("you should add a GUITexture component to this object:" + gameObject.name);
			}
			textureAdaptScale(guiTexture);
			normalTexture = guiTexture.texture;
			normalPixelInset = guiTexture.pixelInset;
			activatedPixelInset = new Rect(normalPixelInset.x, normalPixelInset.y + offset, normalPixelInset.width, normalPixelInset.height);
			isInit = true;
		}
	}

	/// <summary>
	/// Calls init() first, then stores the texture as the one setNormal restores and shows it at
	/// once.
	/// </summary>
	public void changeMainTexture(Texture texture)
	{
		init();
		normalTexture = texture;
		guiTexture.texture = normalTexture;
	}

	public void setAlpha(float alpha)
	{
		guiTexture.color = MathHelper.setAlpha(guiTexture.color, alpha);
	}

	/// <summary>
	/// A call with the current state does nothing, so callbacks fire only on transitions: Pressed
	/// to Normal fires up, Normal to Pressed fires down. Leaving Disable fires neither. Entering
	/// Disable also clears the touch tracking and the click flag.
	/// </summary>
	public void setState(ButtonState newState)
	{
		init();
		if(state == newState) return;

		ButtonState oldState = state;
		switch(newState)
		{
		case ButtonState.Normal:
			setNormal();
			if(oldState == ButtonState.Pressed)
				sendButtonEvent(onButtonUpList);
			break;
		case ButtonState.Pressed:
			setActived();
			if(oldState == ButtonState.Normal)
				sendButtonEvent(onButtonDownList);
			break;
		case ButtonState.Disable:
			isTouchEnter = false;
			releaseTouch();
			setDisable();
			isClick = false;
			break;
		}
		// state is written after the switch, so callbacks still read the old state.
		state = newState;
	}

	/// <summary>
	/// With activedType None the press changed nothing, so nothing is restored. Otherwise texture,
	/// scale, color and inset all return to normal, whichever one the press changed.
	/// </summary>
	private void setNormal()
	{
		if(activedType == ButtonActivedType.None)
			return;

		if(activedType == ButtonActivedType.Animated && animation != null)
		{
			animation.Stop();
		}
		
		guiTexture.texture = normalTexture;
		transform.localScale = normalScale;
		guiTexture.color = normalColor;
		guiTexture.pixelInset = normalPixelInset;
	}
	
	/// <summary>
	/// The press sound plays for every activedType, before the early return for None.
	/// </summary>
	private void setActived()
	{
		if(isPressSound)
		{
			AudioController.instance.play(AudioType.BUTTON_PRESS);
		}
		
		if(activedType == ButtonActivedType.None)
			return;
		else if(activedType == ButtonActivedType.ChangeTexture)
		{
			guiTexture.texture = activatedTexture;
		}
		else if(activedType == ButtonActivedType.ChangeScale)
		{
			transform.localScale = activedScale;
		}else if(activedType == ButtonActivedType.ChangeColor)
		{
			guiTexture.color = activedColor;
		}else if(activedType == ButtonActivedType.Animated)
		{
			if(animation != null)
			{
				animation.Play();
			}
			// Animated buttons keep their inset; every other changing type also moves to the
			// pressed inset.
			return;
		}
		guiTexture.pixelInset = activatedPixelInset;
	}
	
	/// <summary>
	/// The disabled look reuses activedColor.
	/// </summary>
	private void setDisable()
	{
		guiTexture.color = activedColor;
	}
	
	/// <summary>
	/// Fraction of the inset size added around the hit rect, split across both sides. With x at
	/// 0.5, a 100-pixel-wide inset widens by 25 pixels on the left and 25 on the right.
	/// </summary>
	public Vector2 touchRectExpand = Vector2.zero;
	
	/// <summary>
	/// Returns true when the touch belongs to this press: either a Began inside the rect, or any
	/// later phase of a touch that entered. It returns false otherwise, so Update can try other
	/// fingers.
	/// </summary>
	private bool touchBehaviour(Touch touch)
	{
		if(touch.phase == TouchPhase.Began)
		{
			if(isPosIn(touch.position, renderCamera))
			{
				isTouchEnter = true;
				lockTouch(touch.fingerId);
				isDraging = false;
				setState(ButtonState.Pressed);
				return true;
			}
			return false;
		}else if(!isTouchEnter)
			return false;

		// Moving off the rect starts a drag once and shows Normal; moving back on cancels the drag
		// and shows Pressed again.
		if(touch.phase == TouchPhase.Moved)
		{
			if(isTouchEnter && isPosIn(touch.position, renderCamera))
			{
				setState(ButtonState.Pressed);
				if(isDraging)
				{
					isDraging = false;
					sendButtonEvent(onButtonDragCancelList);
				}
			}else
			{
				if(isTouchEnter && !isDraging)
				{
					isDraging = true;
					sendButtonEvent(onButtonDragStartList);
				}
				setState(ButtonState.Normal);
			}

			if(isDraging)
			{
				dragPos = touch.position;
			}
		}
		
		// On release the lock and the Pressed state go first, so button-up fires before click or
		// drag-end. A release inside the rect is a click, and a release outside after a drag fires
		// drag-end.
		if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			releaseTouch();
			setState(ButtonState.Normal);
			if(isTouchEnter && isPosIn(touch.position, renderCamera))
			{
				isClick = true;
				sendButtonEvent(onButtonClickList);
			}else if(isTouchEnter && isDraging)
			{
				sendButtonEvent(onButtonDragEndList);
			}
			isTouchEnter = false;
		}
		return true;
	}
	
	/// <summary>
	/// Mirrors touchBehaviour for mouse button 0 without finger locking; a press that begins
	/// outside the rect is ignored until the next press.
	/// </summary>
	private void updateWindowsInput()
	{
		if(Input.GetMouseButtonDown(0) && isPosIn(Input.mousePosition, renderCamera))
		{
			setState(ButtonState.Pressed);
			isTouchEnter = true;
			isDraging = false;
		}

		if(!isTouchEnter)
			return;

		if(Input.GetMouseButton(0))
		{
			if(isTouchEnter && isPosIn(Input.mousePosition, renderCamera))
			{
				setState(ButtonState.Pressed);
				if(isDraging)
				{
					isDraging = false;
					sendButtonEvent(onButtonDragCancelList);
				}
			}else
			{
				if(isTouchEnter && !isDraging)
				{
					isDraging = true;
					sendButtonEvent(onButtonDragStartList);
				}
				setState(ButtonState.Normal);
			}
			
			if(isDraging)
			{
				dragPos = Input.mousePosition;
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			setState(ButtonState.Normal);
			if(isTouchEnter && isPosIn(Input.mousePosition, renderCamera))
			{
				isClick = true;
				sendButtonEvent(onButtonClickList);
			}else if(isTouchEnter && isDraging)
			{
				sendButtonEvent(onButtonDragEndList);
			}
			isTouchEnter = false;
		}
	}
	
	/// <summary>
	/// Without a camera the shared GUITexture helper is used. With one, the transform's position is
	/// mapped into the camera rect, so x 0.5 in a rect starting at 0.5 with width 0.5 gives 0.75,
	/// and then the inset center as a screen fraction is added.
	/// </summary>
	public override Vector3 getCenterPos()
	{
		if(renderCamera == null)
		{
			return getGUITextureCenterPos(guiTexture);
		}else
		{
			Vector3 noneNormalTransform = new Vector3(renderCamera.rect.x + transform.position.x  * renderCamera.rect.width,
			                                          renderCamera.rect.y + transform.position.y * renderCamera.rect.height, 0);
			float x = (guiTexture.pixelInset.width * 0.5f + guiTexture.pixelInset.x)   / Screen.width;
			float y = (guiTexture.pixelInset.height * 0.5f + guiTexture.pixelInset.y)   / Screen.height;

			return noneNormalTransform + new Vector3(x, y, 0);
		}
	}
	
	/// <summary>
	/// Builds the button's pixel rectangle from its position and normalPixelInset, then tests pos
	/// against it with the edges counted as inside.
	/// </summary>
	private bool isPosIn(Vector2 pos, Camera cam)
	{
		Vector3 targetTransformPosition;
		if(cam)
		{
			// With a camera, a transform position outside 0 to 1 never registers a hit.
			if(transform.position.x < 0 || transform.position.x > 1 || 
			   transform.position.y < 0 || transform.position.y > 1)
			{
				return false;
			}
			
			targetTransformPosition = new Vector3(cam.rect.x + transform.position.x * cam.rect.width,
			                                      cam.rect.y + transform.position.y * cam.rect.height, 0);
		}else
		{
			targetTransformPosition = transform.position;
		}
		
		float sx = targetTransformPosition.x * Screen.width;
		float sy = targetTransformPosition.y * Screen.height;
		float fx;
		
		// A negative inset width swaps start and end so that sx stays the left edge: base 200 with
		// width -50 gives 150 to 200. Height is handled the same way below.
		if(normalPixelInset.width > 0)
		{
			fx = targetTransformPosition.x * Screen.width + normalPixelInset.width;
		}else
		{
			fx = sx;
			sx = targetTransformPosition.x * Screen.width + normalPixelInset.width;
		}
		
		sx += normalPixelInset.x;
		fx += normalPixelInset.x;
		
		float fy;
		if(normalPixelInset.height > 0)
		{
			fy = targetTransformPosition.y * Screen.height + normalPixelInset.height;
		}else
		{
			fy = sy;
			sy = targetTransformPosition.y * Screen.height + normalPixelInset.height;
		}
		
		sy += normalPixelInset.y;
		fy += normalPixelInset.y;
		
		if(touchRectExpand != Vector2.zero)
		{
			sx -= Mathf.Abs(touchRectExpand.x * normalPixelInset.width * 0.5f);
			fx += Mathf.Abs(touchRectExpand.x * normalPixelInset.width * 0.5f);
			sy -= Mathf.Abs(touchRectExpand.y * normalPixelInset.height * 0.5f);
			fy += Mathf.Abs(touchRectExpand.y * normalPixelInset.height * 0.5f);
		}
		
		return pos.x >= sx && pos.x <= fx && pos.y >= sy && pos.y <= fy;
	}
	
} 
