/*
 * Turns one finger on the stick texture into a direction. While idle, Update claims the first
 * touch that begins on the texture and locks its finger in TouchHelper. After that, it recomputes
 * position from that finger each frame. When the finger ends or disappears, it releases the lock
 * and zeroes position.
 */
using UnityEngine;

// 屏幕摇杆：在摇杆图片上按下后拖动，position为相对图片中心的偏移(-1..1，半径为图片宽度的一半)
public class MyJoyStick : MonoBehaviour
{
	public bool isInActiveState = false;
	public Vector2 position = Vector2.zero;
	private int fingerId = -1;

	void Update()
	{
		if(!isInActiveState)
		{
			for(int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if(touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position))
				{
					fingerId = touch.fingerId;
					isInActiveState = true;
					TouchHelper.instance.lockTouch(fingerId);
					break;
				}
			}
			// No touch began on the stick this frame, so position stays zero.
			if(!isInActiveState) return;
		}

		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if(touch.fingerId != fingerId) continue;

			// This is a break, not a return, so the release code below runs for an ended finger.
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) break;

			Rect rect = guiTexture.GetScreenRect();
			float radius = rect.width * 0.5f;
			// For a rect at (0,0) that is 200 wide and 200 high, radius is 100, so a touch at
			// (150,100) gives (0.5,0).
			position = new Vector2((touch.position.x - rect.x - radius) / radius, (touch.position.y - rect.y - rect.height * 0.5f) / radius);
			// Clamps the offset to the unit circle, so dragging past the edge keeps the direction
			// at full length.
			if(position.sqrMagnitude > 1)
				position = position.normalized;
			return;
		}

		// 手指抬起
		TouchHelper.instance.releaseTouch(fingerId);
		fingerId = -1;
		isInActiveState = false;
		position = Vector2.zero;
	}
}
