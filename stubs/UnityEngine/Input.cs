// Stand-in for Unity's Input (a host program, not rebuilt): the host injects touches, keys, axes and the
// accelerometer for the next frame; the mouse is simulated from touch 0 as on a phone.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public float deltaTime;
		public int tapCount;
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, Menu = 319 }

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly List<Touch> next = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 mouse, lastMouse;
		static bool mouseHeld, mouseDown, mouseUp;

		public static Vector3 acceleration;
		public static bool multiTouchEnabled = true;

		// ---- the host's part: what the next frame sees ----
		public static void AddTouch(Touch t) { next.Add(t); }
		public static void PressKey(KeyCode k) { nextKeys.Add(k); }
		public static void SetAxis(string axis, float value) { axes[axis] = value; }

		internal static void Reset()
		{
			current = new Touch[0]; next.Clear(); keysDown.Clear(); nextKeys.Clear(); axes.Clear();
			mouse = lastMouse = Vector3.zero; mouseHeld = mouseDown = mouseUp = false; acceleration = new Vector3(0, 0, -1);
		}

		internal static void BeginFrame()
		{
			current = next.ToArray();
			next.Clear();
			keysDown.Clear();
			keysDown.UnionWith(nextKeys);
			nextKeys.Clear();
			lastMouse = mouse;
			mouseDown = mouseUp = false;
			if (current.Length > 0)
			{
				Touch t = current[0];
				mouse = t.position;
				mouseDown = t.phase == TouchPhase.Began;
				mouseUp = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
				mouseHeld = !mouseUp;
				if (mouseDown) lastMouse = mouse;
			}
			else if (mouseHeld)
			{
				mouseHeld = false;
				mouseUp = true;
			}
		}

		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int i) { return current[i]; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		/// <summary>
		/// Same set as GetKeyDown, so a key counts as held only on the frame after PressKey;
		/// Unity's GetKey stays true for every frame the key is held down.
		/// </summary>
		public static bool GetKey(KeyCode k) { return keysDown.Contains(k); }

		public static float GetAxis(string axis)
		{
			if (axis == "Mouse X") return (mouse.x - lastMouse.x) * 0.1f;
			if (axis == "Mouse Y") return (mouse.y - lastMouse.y) * 0.1f;
			float v;
			return axes.TryGetValue(axis, out v) ? v : 0f;
		}
	}
}
