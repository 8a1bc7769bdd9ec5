// The start: does the host's part that Unity's player does — loads scenes from Player/scenes by build index, steps
// frames and feeds touches and keys. Tests drive the same class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game without the Unity player. The constructor resets state, maps build indices to
/// scene files and boots index 0. The methods then step frames and inject input, and Run executes
/// text commands.
/// </summary>
public class Driver
{
	/// <summary>
	/// Scene files are named "&lt;index&gt;_&lt;name&gt;.json".
	/// </summary>
	public static string scenesFolder = Path.Combine(AppContext.BaseDirectory, "scenes");

	/// <summary>Starts the game on build index 0 with a screen of width x height, a frame step and a data folder.</summary>
	public Driver(string dataFolder, int width = 800, int height = 480, float frameStep = 1f / 30f, int seed = 1)
	{
		// Clearing first means a second Driver in the same process starts from launch state.
		Engine.Clear();
		FreshStatics();
		Directory.CreateDirectory(dataFolder);
		Application.persistentDataPath = dataFolder;
		UnityEngine.Screen.width = width;
		UnityEngine.Screen.height = height;
		UnityEngine.Random.seed = seed;
		Engine.frameStep = frameStep;
		Dictionary<int, string> files = new Dictionary<int, string>();
		// A repeated index keeps the last file listed.
		foreach (string f in Directory.GetFiles(scenesFolder, "*.json")) files[Index(f)] = f;
		// Indices with no file leave a null name. An empty folder makes Max throw.
		Engine.levelNames = new string[files.Keys.Max() + 1];
		foreach (KeyValuePair<int, string> f in files)
			Engine.levelNames[f.Key] = Path.GetFileNameWithoutExtension(f.Value).Substring(f.Key.ToString().Length + 1);
		Engine.sceneLoader = level => Loader.LoadScene(files[level]);
		Engine.Boot(0);
	}

	/// <summary>
	/// The snapshot is taken on the first construction and copied back on each later one.
	/// </summary>
	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>A launch is a new process: the game's and the stand-ins' static fields start over.</summary>
	static void FreshStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Assembly a in new[] { typeof(GameData).Assembly, typeof(Engine).Assembly })
				foreach (Type t in a.GetTypes())
				{
					// Running each class constructor fills field initialisers before the snapshot.
					// Engine is skipped because it is cleared and configured separately.
					if (t.ContainsGenericParameters || t == typeof(Engine)) continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					// Constants and readonly fields are left out of the snapshot.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
				}
		}
		else foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
	}

	static object Copy(object v)
	{
		// Arrays and lists get a new container with the same elements; other values are shared by
		// reference.
		if (v is Array) return ((Array)v).Clone();
		if (v is IList && !(v is Array))
		{
			IList copy = (IList)Activator.CreateInstance(v.GetType());
			foreach (object o in (IList)v) copy.Add(o);
			return copy;
		}
		return v;
	}

	static int Index(string file) { return int.Parse(Path.GetFileName(file).Split('_')[0]); }

	/// <summary>
	/// Stepping stops early once the game has asked to quit.
	/// </summary>
	public void Frames(int n) { for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame(); }
	/// <summary>
	/// The small epsilon keeps float error from adding a frame: 1 s at 1/30 gives 30 frames, not
	/// 31.
	/// </summary>
	public void Seconds(float s) { Frames((int)Math.Ceiling(s / Engine.frameStep - 1e-4)); }

	/// <summary>
	/// Each touch event takes exactly one frame.
	/// </summary>
	void Touch(Vector2 p, TouchPhase phase, Vector2 delta)
	{
		Input.AddTouch(new UnityEngine.Touch { fingerId = 0, position = p, deltaPosition = delta, phase = phase });
		Frames(1);
	}

	public void TouchAt(float x, float y) { Drag(x, y, x, y, 0); }
	/// <summary>
	/// With n = 0 this is a tap: Began and Ended at the same point, two frames.
	/// </summary>
	public void Drag(float x1, float y1, float x2, float y2, int n)
	{
		Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2), last = a;
		Touch(a, TouchPhase.Began, Vector2.zero);
		for (int i = 1; i <= n; i++)
		{
			Vector2 p = Vector2.Lerp(a, b, (float)i / n);
			Touch(p, TouchPhase.Moved, p - last);
			last = p;
		}
		Touch(b, TouchPhase.Ended, b - last);
	}
	/// <summary>Two fingers on a horizontal line through (x, y), d1 apart, spread to d2 apart in n moves.</summary>
	public void Pinch(float x, float y, float d1, float d2, int n)
	{
		// Takes n + 2 frames: Began at d1, n moves, and Ended at d2. Example: d1 100, d2 200, n 2
		// gives half-gaps 50, 75, 100, 100. With n = 0 the gap stays at d1.
		for (int i = 0; i <= n + 1; i++)
		{
			float d = (d1 + (d2 - d1) * Math.Min(i, n) / Math.Max(n, 1)) / 2;
			TouchPhase phase = i == 0 ? TouchPhase.Began : i > n ? TouchPhase.Ended : TouchPhase.Moved;
			Input.AddTouch(new UnityEngine.Touch { fingerId = 0, position = new Vector2(x - d, y), phase = phase });
			Input.AddTouch(new UnityEngine.Touch { fingerId = 1, position = new Vector2(x + d, y), phase = phase });
			Frames(1);
		}
	}
	/// <summary>
	/// Takes n + 2 frames at the centre of the named object; Tap uses n = 0.
	/// </summary>
	public void Hold(string name, int n)
	{
		Vector2 p = Center(name);
		Touch(p, TouchPhase.Began, Vector2.zero);
		for (int i = 0; i < n; i++) Touch(p, TouchPhase.Stationary, Vector2.zero);
		Touch(p, TouchPhase.Ended, Vector2.zero);
	}
	public void Tap(string name) { Hold(name, 0); }
	public void Key(KeyCode k) { Input.PressKey(k); Frames(1); }
	/// <summary>
	/// Sets acceleration without stepping a frame.
	/// </summary>
	public void Tilt(float x, float y, float z) { Input.acceleration = new Vector3(x, y, z); }
	public void Focus(bool focus)
	{
		// The pause message is sent before the focus message, with the opposite flag.
		Engine.SendToAll("OnApplicationPause", !focus);
		Engine.SendToAll("OnApplicationFocus", focus);
		Frames(1);
	}

	/// <summary>The centre of the active, shown GUI object called name.</summary>
	public Vector2 Center(string name)
	{
		// The first match in FindObjectsOfType order is used, and an exception is thrown if none
		// is shown.
		foreach (GUIElement g in Shown())
			if (g.name == name)
			{
				Rect r = g.GetScreenRect();
				return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			}
		throw new ArgumentException("no active GUI object " + name);
	}

	/// <summary>The enabled GUI elements on active objects that lie on the screen.</summary>
	static IEnumerable<GUIElement> Shown()
	{
		foreach (GUIElement g in UnityEngine.Object.FindObjectsOfType(typeof(GUIElement)))
		{
			Rect r = g.GetScreenRect();
			if (g.enabled && r.xMax >= 0 && r.x <= UnityEngine.Screen.width && r.yMax >= 0 && r.y <= UnityEngine.Screen.height) yield return g;
		}
	}

	/// <summary>The active GUI texts and buttons with their screen rects, a line each.</summary>
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GUIElement g in Shown())
		{
			Rect r = g.GetScreenRect();
			string where = string.Format(CultureInfo.InvariantCulture, "({0:0},{1:0},{2:0},{3:0})", r.x, r.y, r.width, r.height);
			// Texts are printed with their text and MyButton holders as buttons; other elements
			// are left out.
			if (g is GUIText) sb.AppendLine("text " + g.name + " " + where + " \"" + ((GUIText)g).text + "\"");
			else if (g.GetComponent<MyButton>() != null) sb.AppendLine("button " + g.name + " " + where);
		}
		return sb.ToString();
	}

	/// <summary>What the game has saved, a line each.</summary>
	public string Prefs()
	{
		StringBuilder sb = new StringBuilder();
		// Every file in the data folder is joined in the order GetFiles returns them.
		foreach (string file in Directory.GetFiles(Application.persistentDataPath)) sb.Append(File.ReadAllText(file));
		return sb.ToString();
	}

	/// <summary>Runs one command line; returns what it prints.</summary>
	public string Run(string line)
	{
		// The line is split on whitespace, numbers are parsed in the invariant culture, and
		// missing arguments throw. "escape" is mapped directly; other key names are parsed
		// case-insensitively.
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return "";
		Func<int, float> f = i => float.Parse(a[i], CultureInfo.InvariantCulture);
		switch (a[0])
		{
			case "frames": Frames(int.Parse(a[1])); break;
			case "seconds": Seconds(f(1)); break;
			case "tap": Tap(a[1]); break;
			case "touch": TouchAt(f(1), f(2)); break;
			case "drag": Drag(f(1), f(2), f(3), f(4), int.Parse(a[5])); break;
			case "hold": Hold(a[1], int.Parse(a[2])); break;
			case "pinch": Pinch(f(1), f(2), f(3), f(4), int.Parse(a[5])); break;
			case "key": Key(a[1] == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
			case "tilt": Tilt(f(1), f(2), f(3)); break;
			case "focus": Focus(bool.Parse(a[1])); break;
			case "screen": return Screen();
			case "prefs": return Prefs();
			case "quit": Application.Quit(); break;
			default: throw new ArgumentException("unknown command " + a[0]);
		}
		return "";
	}
}
