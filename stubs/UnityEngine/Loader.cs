// Stand-in for Unity's asset loading (a host program, not rebuilt): Resources.Load and the JSON descriptions that
// replace prefab and scene files, which did not survive.
//
// Format. A prefab file (Resources/<path>.prefab) is one object; a scene file is a JSON array of root objects.
//   { "name": "btPlay", "active": true, "layer": "Default", "tag": "Untagged",
//     "position": [x, y, z], "rotation": [ex, ey, ez], "scale": [x, y, z],          (local; Euler angles in degrees)
//     "prefab": "UI/Item",          (optional: start from a copy of that prefab; the keys here then override it, and a
//                                    component entry whose type is already on the copy edits that component)
//     "components": [ { "type": "GUITexture", "pixelInset": [-60, -30, 120, 60], "texture": "res:UI/bt_play" },
//                     { "type": "MyButton", "isPressSound": true },
//                     { "type": "Animation", "clips": { "ui_show": 0.5,
//                         "ui_hide": { "length": 0.5, "wrap": "Once", "events": [[0.5, "onEndAnim"]] } } } ],
//     "children": [ ... ] }
// A component entry sets fields or settable properties of any visibility by name. Values follow the member's type:
// numbers, strings, booleans, enum names, arrays and lists, nested [Serializable] classes and plain engine objects (a
// Material, say) as JSON objects, Vector2/3/4, Color (0..1), Color32 (0..255) and Rect as arrays, Quaternion as Euler angles, AnimationCurve as
// [[time, value], ...]. "@path" is an object of the same file by its path from the root ("@" is the prefab's root; in a
// scene the path starts with a root object's name), given as the GameObject, its Transform or its component of the
// member's type; "res:Path" is Resources.Load(Path); "field:type" sets a member called type. Serialized arrays, lists and strings left out are empty, as Unity
// serialises them. Renderers take "size" and "center" (their local box); Animation's first clip is its default clip.
// Resources: <path>.txt is a TextAsset, <path>.prefab a GameObject template, an empty art file a blank placeholder
// (.png/.jpg/.psd/.tga Texture2D, .ogg/.wav/.mp3 AudioClip, .mat Material, .ttf Font), missing gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path)) continue;
				Object asset;
				if (!cache.TryGetValue(file, out asset))
				{
					asset = Create(file);
					if (asset == null) continue;
					asset.name = Path.GetFileName(path);
					cache[file] = asset;
				}
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		static Object Create(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": case ".bytes": case ".xml": return new TextAsset { text = File.ReadAllText(file) };
				case ".prefab": return Loader.LoadPrefab(file);
				case ".png": case ".jpg": case ".psd": case ".tga": return new Texture2D();
				case ".ogg": case ".wav": case ".mp3": return new AudioClip();
				case ".mat": return new Material((Shader)null);
				case ".ttf": return new Font();
			}
			return null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class Loader
	{
		class Pending { public object target; public MemberInfo member; public int index; public Type type; public string path; }

		/// <summary>Builds the root objects of a scene file into the running scene (not yet awake).</summary>
		public static void LoadScene(string file)
		{
			Build(JsonDocument.Parse(File.ReadAllText(file)).RootElement, false);
		}

		internal static GameObject LoadPrefab(string file)
		{
			return Build(JsonDocument.Parse(File.ReadAllText(file)).RootElement, true)[0];
		}

		static List<GameObject> Build(JsonElement root, bool template)
		{
			bool was = Engine.buildingTemplate;
			Engine.buildingTemplate = template;
			List<Pending> pending = new List<Pending>();
			List<GameObject> roots = new List<GameObject>();
			try
			{
				if (root.ValueKind == JsonValueKind.Array)
					foreach (JsonElement e in root.EnumerateArray()) roots.Add(Make(e, null, pending));
				else roots.Add(Make(root, null, pending));
			}
			finally { Engine.buildingTemplate = was; }
			foreach (Pending p in pending)
			{
				GameObject go = template ? FindPath(roots[0].transform, p.path) : FindRoot(roots, p.path);
				if (go == null) throw new Exception("no object at @" + p.path);
				if (p.member == null) ((IList)p.target)[p.index] = Ref(go, p.type);
				else Set(p.target, p.member, Ref(go, p.type));
			}
			return roots;
		}

		static GameObject FindRoot(List<GameObject> roots, string path)
		{
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			GameObject r = roots.Find(g => g.name == first);
			return r == null || slash < 0 ? r : FindPath(r.transform, path.Substring(slash + 1));
		}

		static GameObject FindPath(Transform t, string path)
		{
			if (path == "") return t.gameObject;
			Transform found = t.Find(path);
			return found == null ? null : found.gameObject;
		}

		static object Ref(GameObject go, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object)) return go;
			if (type == typeof(Transform)) return go.transform;
			Component c = go.GetComponent(type);
			if (c == null) throw new Exception(go.name + " has no " + type.Name);
			return c;
		}

		static GameObject Make(JsonElement e, Transform parent, List<Pending> pending)
		{
			JsonElement v;
			GameObject go;
			if (e.TryGetProperty("prefab", out v))
			{
				GameObject prefab = (GameObject)Resources.Load(v.GetString(), typeof(GameObject));
				go = (GameObject)Engine.Clone(prefab, null, null, false);
				go.name = prefab.name;
			}
			else go = new GameObject("GameObject");
			Transform t = go.transform;
			if (parent != null) t.SetParentLocal(parent);
			if (e.TryGetProperty("name", out v)) go.name = v.GetString();
			if (e.TryGetProperty("active", out v)) go.SetSelfQuiet(v.GetBoolean());
			if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null, null, pending);
			if (e.TryGetProperty("rotation", out v)) t.localRotation = (Quaternion)Convert(v, typeof(Quaternion), null, null, pending);
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null, null, pending);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = ce.GetProperty("type").GetString();
					Type type = FindType(typeName);
					Component c = go.GetComponent(type);
					if (c == null || c.GetType() != type)
					{
						c = go.Attach((Component)Activator.CreateInstance(type, true));
						Engine.InitSerialized(c);
					}
					Fill(c, ce, pending);
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) Make(child, t, pending);
			return go;
		}

		static void Fill(object target, JsonElement e, List<Pending> pending)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "type") continue;
				if (p.Name == "clips" && target is Animation) { AddClips((Animation)target, p.Value); continue; }
				string name = p.Name.StartsWith("field:") ? p.Name.Substring(6) : p.Name;
				MemberInfo m = Member(target.GetType(), name);
				if (m == null) throw new Exception(target.GetType().Name + " has no member " + name);
				Type mt = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
				Set(target, m, Convert(p.Value, mt, target, m, pending));
			}
		}

		static void AddClips(Animation anim, JsonElement clips)
		{
			foreach (JsonProperty p in clips.EnumerateObject())
			{
				AnimationClip clip = new AnimationClip();
				clip.name = p.Name;
				JsonElement v = p.Value, x;
				if (v.ValueKind == JsonValueKind.Number) clip.length = v.GetSingle();
				else
				{
					clip.length = v.GetProperty("length").GetSingle();
					if (v.TryGetProperty("wrap", out x)) clip.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), x.GetString());
					if (v.TryGetProperty("events", out x))
						foreach (JsonElement ev in x.EnumerateArray())
						{
							AnimationEvent ae = new AnimationEvent();
							ae.time = ev[0].GetSingle();
							ae.functionName = ev[1].GetString();
							clip.AddEvent(ae);
						}
				}
				anim.AddClip(clip, p.Name);
				if (anim.clip == null) anim.clip = clip;
			}
		}

		static MemberInfo Member(Type t, string name)
		{
			const BindingFlags all = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, all);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(name, all);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		static void Set(object target, MemberInfo m, object value)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value);
		}

		static float F(JsonElement e, int i) { return e[i].GetSingle(); }

		static object Convert(JsonElement v, Type t, object target, MemberInfo m, List<Pending> pending)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(bool)) return v.GetBoolean();
			if (t == typeof(int)) return v.GetInt32();
			if (t == typeof(float)) return v.GetSingle();
			if (t == typeof(double)) return v.GetDouble();
			if (t == typeof(long)) return v.GetInt64();
			if (t == typeof(string)) return v.GetString();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt32()) : Enum.Parse(t, v.GetString());
			if (t == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
			if (t == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), v.GetArrayLength() > 2 ? F(v, 2) : 0);
			if (t == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
			if (t == typeof(Quaternion)) return Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
			if (t == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
			if (t == typeof(Color32)) return new Color32(v[0].GetByte(), v[1].GetByte(), v[2].GetByte(), v.GetArrayLength() > 3 ? v[3].GetByte() : (byte)255);
			if (t == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
			if (t == typeof(AnimationCurve))
			{
				List<float[]> pairs = new List<float[]>();
				foreach (JsonElement k in v.EnumerateArray()) pairs.Add(new float[] { F(k, 0), F(k, 1) });
				return AnimationCurve.FromPairs(pairs.ToArray());
			}
			if (v.ValueKind == JsonValueKind.String)
			{
				string s = v.GetString();
				if (s.StartsWith("res:"))
				{
					Object asset = Resources.Load(s.Substring(4));
					if (asset == null) throw new Exception("no resource " + s);
					return typeof(Component).IsAssignableFrom(t) && asset is GameObject ? ((GameObject)asset).GetComponent(t) : asset;
				}
				if (s.StartsWith("@"))
				{
					pending.Add(new Pending { target = target, member = m, type = t, path = s.Substring(1) });
					return null;
				}
			}
			if (v.ValueKind == JsonValueKind.Array && (t.IsArray || typeof(IList).IsAssignableFrom(t)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				Array a = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray())
				{
					int index = i++;
					if (x.ValueKind == JsonValueKind.String && x.GetString().StartsWith("@"))
						pending.Add(new Pending { target = a, index = index, type = et, path = x.GetString().Substring(1) });
					else a.SetValue(Convert(x, et, null, null, pending), index);
				}
				if (t.IsArray) return a;
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in a) list.Add(o);
				foreach (Pending p in pending) if (p.target == (object)a) p.target = list;
				return list;
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				object o = Activator.CreateInstance(t, true);
				Engine.InitSerialized(o);
				Fill(o, v, pending);
				return o;
			}
			throw new Exception("cannot read " + v + " as " + t.Name);
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) break;
			}
			if (t == null) throw new Exception("no component type " + name);
			return types[name] = t;
		}
	}
}
