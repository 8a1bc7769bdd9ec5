// Stand-in for the Unity engine's player loop (a host program, not rebuilt): frames on a fixed step, message
// order, Invoke and coroutines on scaled time, Destroy at end of frame, scene loads, and the host's entry points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
		internal class Routine
		{
			public MonoBehaviour owner; public string method; public Coroutine handle = new Coroutine();
			public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public float waitUntil; public int waitFrame = -1; public Coroutine waitFor;
		}

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> coroutines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool buildingTemplate;
		static int pendingLevel = -1;
		static float fixedTime;

		/// <summary>The host's scene builder: called with a build index, it creates that scene's root objects.</summary>
		public static Action<int> sceneLoader;
		/// <summary>Scene names of the build list, by index (Application.LoadLevel(string), loadedLevelName).</summary>
		public static string[] levelNames = new string[0];
		/// <summary>Where the game's log goes (Debug.Log and friends).</summary>
		public static Action<string> log = Console.WriteLine;
		/// <summary>Unscaled seconds per frame.</summary>
		public static float frameStep = 1f / 30f;
		public static bool quitRequested;

		/// <summary>Resets the engine and loads the scene of build index <paramref name="level"/>.</summary>
		public static void Boot(int level)
		{
			Clear();
			Time.Reset(); Input.Reset(); quitRequested = false; fixedTime = 0;
			Resources.cache.Clear();
			LoadNow(level);
		}

		/// <summary>Ends the running world, if any (its objects get OnDestroy).</summary>
		public static void Clear()
		{
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			scene.Clear(); invokes.Clear(); coroutines.Clear(); toDestroy.Clear();
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			Time.BeginFrame(frameStep);
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null); }
			float dt = Time.deltaTime;
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "FixedUpdate", null);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "Update", null);
			RunInvokes();
			RunCoroutines();
			Animation.Tick(dt);
			AudioSource.Tick(dt);
			ParticleSystem.Tick(dt);
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "LateUpdate", null);
			Renderer.UpdateVisibility();
			EndOfFrame();
		}

		/// <summary>Sends an application message (OnApplicationFocus, OnApplicationPause) to every active script.</summary>
		public static void SendToAll(string method, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (!mb.destroyed && mb.go.activeInHierarchy && mb.awoken) Call(mb, method, arg);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours() { return All<MonoBehaviour>(); }

		internal static List<T> All<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add((T)c);
			return list;
		}

		internal static List<T> Live<T>() where T : Component
		{
			return All<T>().FindAll(c => c.go.activeInHierarchy);
		}

		// ---- messages ----

		internal static MethodInfo Find(Type t, string name, int args)
		{
			string key = t.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type type = t; m == null && type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (MethodInfo mi in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (mi.Name == name && mi.GetParameters().Length <= args && (m == null || mi.GetParameters().Length > m.GetParameters().Length)) m = mi;
			methods[key] = m;
			return m;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, 1);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + mb.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		/// <summary>Unity message to every script of <paramref name="go"/>; true when one had the method.</summary>
		internal static bool Send(GameObject go, string method, object arg)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || Find(mb.GetType(), method, 1) == null) continue;
				found = true;
				Call(mb, method, arg);
			}
			return found;
		}

		// ---- lifecycle ----

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable", null);
		}

		internal static List<GameObject> ActiveSubtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddActive(root, list);
			return list;
		}
		static void AddActive(GameObject go, List<GameObject> list)
		{
			if (!go.activeInHierarchy) return;
			list.Add(go);
			foreach (Transform t in go.transform.children) AddActive(t.gameObject, list);
		}

		internal static void OnActivationChanged(List<GameObject> before, List<GameObject> after)
		{
			foreach (GameObject go in before)
				if (!after.Contains(go))
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || !mb.awoken) continue;
						coroutines.RemoveAll(r => r.owner == (object)mb);
						if (mb.enabled) Call(mb, "OnDisable", null);
					}
			foreach (GameObject go in after)
				if (!before.Contains(go))
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || !go.activeInHierarchy) continue;
						if (!mb.awoken) Awaken(mb);
						else if (mb.enabled) Call(mb, "OnEnable", null);
					}
		}

		/// <summary>Awake and OnEnable for every active script under the given new roots, object by object.</summary>
		internal static void Activate(IEnumerable<GameObject> roots)
		{
			foreach (GameObject root in roots)
				foreach (GameObject go in ActiveSubtree(root))
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && go.activeInHierarchy) Awaken((MonoBehaviour)c);
		}

		internal static void ScheduleDestroy(Object o, float t) { toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabled && c.go.activeInHierarchy) Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				CancelOwned(c);
				return;
			}
			bool wasActive = go.activeInHierarchy;
			foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabled && wasActive) Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				CancelOwned(c);
			}
			go.destroyed = true;
			go.transform.SetParentLocal(null);
			scene.Remove(go);
		}

		static void CancelOwned(Component c)
		{
			invokes.RemoveAll(i => i.owner == (object)c);
			coroutines.RemoveAll(r => r.owner == (object)c);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
				if (d.Value <= Time.time)
				{
					toDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject go in scene.ToArray())
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				LoadNow(level);
			}
		}

		static void LoadNow(int level)
		{
			Application.loadedLevel = level;
			log("[scene] load " + level + (level < levelNames.Length ? " " + levelNames[level] : ""));
			List<GameObject> before = new List<GameObject>(scene);
			sceneLoader(level);
			Activate(scene.FindAll(go => !before.Contains(go) && go.transform.parent == null));
		}

		internal static void RequestLevel(int level) { pendingLevel = level; }

		// ---- Invoke and coroutines ----

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.due > Time.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Routine r = new Routine { owner = owner, method = method };
			r.stack.Push(routine);
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			coroutines.Add(r);
			Step(r);
			return r.handle;
		}

		static void RunCoroutines()
		{
			foreach (Routine r in coroutines.ToArray())
			{
				if (!coroutines.Contains(r) || r.waitUntil > Time.time || r.waitFrame >= Time.frameCount || (r.waitFor != null && !r.waitFor.done)) continue;
				Step(r);
			}
		}

		static void Step(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogError(ex.GetType().Name + ": " + ex.Message + " in coroutine of " + r.owner.GetType().Name + "\n" + ex.StackTrace);
					more = false;
					r.stack.Clear();
				}
				if (!more) { if (r.stack.Count > 0) r.stack.Pop(); continue; }
				object y = e.Current;
				r.waitFor = null;
				r.waitUntil = 0;
				r.waitFrame = -1;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) r.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) r.waitFor = (Coroutine)y;
				else r.waitFrame = Time.frameCount;
				return;
			}
			r.handle.done = true;
			coroutines.Remove(r);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, bool activate = true)
		{
			GameObject source = original as GameObject ?? ((Component)original).go;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (activate) Activate(new[] { copy });
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.SetSelfQuiet(src.activeSelf);
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.SetParentLocal(parent);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
			foreach (FieldInfo f in Fields(from.GetType()))
				if (engine || Serialized(f)) f.SetValue(to, DeepCopy(f.GetValue(from), map, engine));
		}

		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					yield return f;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsArray) return SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Namespace == "UnityEngine") return !typeof(Delegate).IsAssignableFrom(t);
			return !t.IsGenericType && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable;
		}

		static object DeepCopy(object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
			object mapped;
			if (!v.GetType().IsValueType && map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is Array)
			{
				Array a = (Array)v, b = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
				map[v] = b;
				for (int i = 0; i < a.Length; i++) b.SetValue(DeepCopy(a.GetValue(i), map, engine), i);
				return b;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				map[v] = l;
				foreach (object o in (IList)v) l.Add(DeepCopy(o, map, engine));
				return l;
			}
			if (v is IDictionary)
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(v.GetType());
				map[v] = d;
				foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = DeepCopy(e.Value, map, engine);
				return d;
			}
			if (v.GetType().IsValueType) return v;
			object copy = MemberwiseCopy(v);
			map[v] = copy;
			for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (engine || Serialized(f)) f.SetValue(copy, DeepCopy(f.GetValue(v), map, engine));
			return copy;
		}

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object MemberwiseCopy(object v) { return memberwise.Invoke(v, null); }

		/// <summary>As Unity's serializer: null serialized arrays, lists, strings and [Serializable] classes start empty.</summary>
		internal static void InitSerialized(object o)
		{
			if (!(o is MonoBehaviour)) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				if (!Serialized(f) || f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType) f.SetValue(o, Activator.CreateInstance(t));
				else if (!typeof(Object).IsAssignableFrom(t) && t.Namespace != "UnityEngine" && t.IsClass) f.SetValue(o, Activator.CreateInstance(t, true));
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; deltaTime = 0;
		}
		internal static void BeginFrame(float step)
		{
			unscaledDeltaTime = step;
			// Real time here is only the sum of fixed frame steps, so it ignores how long a frame
			// really took; Unity's realtimeSinceStartup follows the wall clock.
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
			frameCount++;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes and density that only the host may change; Unity reads them from the
		/// device's display.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
		public static float dpi = 240;
		public static int sleepTimeout;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Always reports Android; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// A fixed folder under the user's local application data; Unity picks a per-platform path
		/// for each application.
		/// </summary>
		public static string persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "zombie-game");
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return loadedLevel < Engine.levelNames.Length ? Engine.levelNames[loadedLevel] : ""; } }
		/// <summary>
		/// Always true; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.levelNames.Length && Engine.levelNames[index] != null) Engine.RequestLevel(index);
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}
		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(Engine.levelNames, name)); }
		/// <summary>
		/// Only sets a flag for the host to read; Unity closes the player here.
		/// </summary>
		public static void Quit() { Engine.log("[app] quit"); Engine.quitRequested = true; }
		/// <summary>
		/// Only logs the address; Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Engine.log("[app] open " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The context object is dropped; Unity uses it to select that object when the message is
		/// clicked in the editor Console.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.log("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		/// <summary>
		/// Both draw nothing; Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
