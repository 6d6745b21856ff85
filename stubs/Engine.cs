// Stand-in for the Unity engine (not the engine): the frame loop, messages, cloning, destroying
// and scene loading. The members marked "for the example" are what the example (the engine's part)
// uses to make prefabs, register scenes and drive frames; everything else is what src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<Tuple<Type, string, Type>, MethodInfo> methods = new Dictionary<Tuple<Type, string, Type>, MethodInfo>();
		static int building, version, cachedVersion = -1;
		static readonly Dictionary<Type, List<Component>> found = new Dictionary<Type, List<Component>>();
		static List<GameObject> live;
		internal static int levelToLoad = -1;
		internal static float levelLoadTime;

		// For the example: where the stand-in prints; whether Application.Quit ended the run;
		// what the last frame drew (GUI textures and labels).
		public static TextWriter Out = Console.Out;
		public static bool Quitting { get; internal set; }
		public static readonly List<string> Drawn = new List<string>();

		internal static void Log(string line) { Out.WriteLine(line); }

		// For the example: forget every object, scene, key and saved value, as a new run starts.
		public static void Reset()
		{
			objects.Clear(); pendingWake.Clear(); doomed.Clear(); scenes.Clear(); Drawn.Clear();
			building = 0; levelToLoad = -1; levelLoadTime = 0; Quitting = false;
			Time.time = 0; Application.loadedLevel = 0;
			Input.Reset(); PlayerPrefs.DeleteAll(); Physics.Reset();
		}

		// For the example: a scene's builder, by build index.
		public static void AddScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		// For the example: makes objects as an editor would; their scripts wake once all are made.
		public static void Build(Action make)
		{
			building++;
			try { make(); }
			finally { building--; }
			if (building > 0) return;
			List<MonoBehaviour> wake = new List<MonoBehaviour>(pendingWake);
			pendingWake.Clear();
			foreach (MonoBehaviour mb in wake) if (!mb.gameObject.asset) Wake(mb);
		}

		// For the example: turns an object made by Build into a prefab, an asset outside every scene.
		public static GameObject MakePrefab(GameObject g)
		{
			g.asset = true;
			objects.Remove(g);
			Changed();
			foreach (Transform c in g.transform) MakePrefab(c.gameObject);
			return g;
		}

		// For the example: loads a scene now, as at the start of a run.
		public static void LoadLevel(int index)
		{
			if (!scenes.ContainsKey(index)) { Log("error no scene " + index + " in the build"); return; }
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.kept) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			Application.loadedLevel = index;
			levelLoadTime = Time.time;
			Physics.Reset();
			Build(scenes[index].Value);
			Log("scene " + index + " " + scenes[index].Key);
		}

		// For the example: runs one frame with the keys and axes that Input holds.
		public static void Frame()
		{
			if (Quitting) return;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.awoken) Wake(mb);
			foreach (MonoBehaviour mb in Scripts())
				if (mb.awoken && !mb.started && mb.enabled && Live(mb)) { mb.started = true; Call(mb, "Start"); }
			Physics.Step();
			foreach (Animation a in FindComponents(typeof(Animation))) a.Tick();
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && mb.enabled && Live(mb)) Call(mb, "Update");
			Drawn.Clear();
			GUI.color = Color.white;
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && mb.enabled && Live(mb)) Call(mb, "OnGUI");
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time + 0.0001f) { doomed.Remove(d); DestroyNow(d.Key); }
			objects.RemoveAll(g => g.destroyed);
			if (levelToLoad >= 0) { int n = levelToLoad; levelToLoad = -1; LoadLevel(n); }
			Input.EndFrame();
		}

		static bool Live(Component c) { return !c.Gone && c.gameObject.ActiveInHierarchy && !c.gameObject.asset; }

		internal static void Register(GameObject g) { objects.Add(g); Changed(); }

		// Look-ups are kept until an object or component comes, goes or is switched on or off;
		// a list handed out is never changed afterwards.
		internal static void Changed() { version++; }
		internal static int Version { get { return version; } }

		internal static List<GameObject> LiveObjects()
		{
			if (cachedVersion != version) { found.Clear(); live = null; cachedVersion = version; }
			return live ?? (live = objects.FindAll(g => !g.destroyed && !g.asset && g.ActiveInHierarchy));
		}

		internal static List<Component> FindComponents(Type type)
		{
			List<GameObject> objs = LiveObjects();
			List<Component> list;
			if (found.TryGetValue(type, out list)) return list;
			list = new List<Component>();
			foreach (GameObject g in objs)
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return found[type] = list;
		}

		static List<MonoBehaviour> Scripts() { return FindComponents(typeof(MonoBehaviour)).ConvertAll(c => (MonoBehaviour)c); }

		internal static void Wake(MonoBehaviour mb)
		{
			if (building > 0) { pendingWake.Add(mb); return; }
			if (mb.awoken || !Live(mb)) return;
			mb.awoken = true;
			Call(mb, "Awake");
			Call(mb, "Main");
		}

		// Finds a script method by name whatever its access: the one whose parameter takes the
		// argument, or one without parameters.
		static MethodInfo Method(Type type, string name, object arg, bool hasArg)
		{
			var key = Tuple.Create(type, name, hasArg ? (arg == null ? typeof(void) : arg.GetType()) : null);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			MethodInfo none = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && none == null) none = m;
					else if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
					{ found = m; break; }
				}
			found = found ?? none;
			methods[key] = found;
			return found;
		}

		static bool Invoke(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = Method(mb.GetType(), name, arg, hasArg);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				Log("error " + mb.name + " " + mb.GetType().Name + "." + name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			return true;
		}

		internal static void Call(MonoBehaviour mb, string name) { Invoke(mb, name, null, false); }

		internal static void Send(GameObject g, string name, object arg, bool hasArg, bool requireReceiver)
		{
			if (g == null || !g.ActiveInHierarchy) return;
			int receivers = 0;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.Gone && Invoke((MonoBehaviour)c, name, arg, hasArg)) receivers++;
			if (receivers == 0 && requireReceiver) Log("error SendMessage " + name + " has no receiver (" + g.name + ")");
		}

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// Made as a build, so the copy's scripts wake once all of it is copied.
			Build(() =>
			{
				GameObject copy = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> p in map)
					if (p.Key is Component) ((Component)p.Value).CopyFrom((Component)p.Key, o => map.ContainsKey(o) ? map[o] : o);
				copy.name = source.name + "(Clone)";
				copy.activeSelf = true;
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			});
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.activeSelf = source.activeSelf;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.SetParentKeepingLocal(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				if (n is MonoBehaviour) pendingWake.Add((MonoBehaviour)n);
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		internal static void DestroyLater(Object obj, float t)
		{
			if (obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject)
			{
				GameObject g = (GameObject)obj;
				if (g.destroyed) return;
				g.transform.SetParentKeepingLocal(null);
				MarkDestroyed(g);
			}
			else if (obj is Component && !obj.destroyed)
			{
				Changed();
				obj.destroyed = true;
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}

		static void MarkDestroyed(GameObject g)
		{
			Changed();
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform c in g.transform.children) MarkDestroyed(c.gameObject);
		}
	}
}
