// Stand-in for the Unity engine (UnityEngine.dll): Host — what the player loop and the device do in Unity, driven by
// tests and the example: the world of objects, the frame loop (Start, FixedUpdate, Update, coroutines, Invokes,
// LateUpdate, end-of-frame destroys and level loads), messages by reflection, scene builders, input/screen/platform values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Every Debug.Log/LogWarning/LogError/LogException line (warnings/errors prefixed "Warning: "/"Error: "/"Exception: ").</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by game callbacks (Awake/Start/Update/..., messages, coroutines, Invokes, scene builders); logged and swallowed like Unity.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>
		/// Platform starts as Android and is only changed by setting it, unlike Unity, where
		/// Application.platform reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static DeviceOrientation DeviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
		public static string DeviceModel { get; set; } = DefaultDeviceModel;
		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested { get; set; }
		const string DefaultDeviceModel = "MotionSport Host";

		static string s_persistentDataPath;
		/// <summary>Application.persistentDataPath; Reset() makes it a fresh empty temp folder.</summary>
		public static string PersistentDataPath
		{
			get { if (s_persistentDataPath == null) s_persistentDataPath = NewTempFolder(); return s_persistentDataPath; }
			set { s_persistentDataPath = value; }
		}

		static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static readonly List<string> s_sceneOrder = new List<string>();
		internal static readonly List<KeyValuePair<string, bool>> s_pendingLevels = new List<KeyValuePair<string, bool>>();
		internal static string s_loadedLevelName = "";

		internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_pressed = new HashSet<KeyCode>(), s_released = new HashSet<KeyCode>();
		internal static Vector3 s_mousePosition;
		internal static Touch[] s_touches = new Touch[0];

		class InvokeEntry { public MonoBehaviour mb; public string name; public double at; public float repeat; public bool dead; }

		// ---------------------------------------------------------------- host API

		/// <summary>Destroys every object at once (OnDisable/OnDestroy run), time back to 0, timeScale 1, clears input,
		/// scene builders, pending loads, invokes, coroutines, Log and Exceptions; persistentDataPath = fresh temp folder.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_gameObjects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null) DestroyGameObject(go);
			foreach (GameObject go in s_gameObjects.ToArray()) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
			s_gameObjects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
			s_scenes.Clear(); s_sceneOrder.Clear(); s_pendingLevels.Clear(); s_loadedLevelName = "";
			Time.s_time = 0; Time.s_realtime = 0; Time.deltaTime = 0f; Time.unscaledDeltaTime = 0f; Time.timeScale = 1f; Time.frameCount = 0;
			s_keys.Clear(); s_keysDown.Clear(); s_keysUp.Clear(); s_pressed.Clear(); s_released.Clear();
			s_mousePosition = Vector3.zero; s_touches = new Touch[0];
			// Reset fixes the screen at 1280 by 720 until SetScreen changes it, unlike Unity,
			// where Screen.width and Screen.height report the real window or display.
			Screen.width = 1280; Screen.height = 720; Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Platform = RuntimePlatform.Android; InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			DeviceOrientation = DeviceOrientation.LandscapeLeft; DeviceModel = DefaultDeviceModel; QuitRequested = false;
			s_persistentDataPath = NewTempFolder();
			EngineValues.Reset();
			Log.Clear(); Exceptions.Clear();
		}

		/// <summary>Application.LoadLevel(name) will call `build` (which creates the scene's objects).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
			s_scenes[name] = build;
		}

		/// <summary>One frame: pending Start calls, FixedUpdate, Update, coroutines, Invokes, LateUpdate, then
		/// end-of-frame destroys and level loads. Time.deltaTime = dt * Time.timeScale.</summary>
		public static void Frame(float dt = 1f / 30f)
		{
			Time.frameCount++;
			// Real time here only advances by the dt passed to Frame, unlike Unity, where
			// Time.realtimeSinceStartup follows the wall clock whatever the frames do.
			Time.unscaledDeltaTime = dt; Time.s_realtime += dt;
			Time.deltaTime = dt * Time.timeScale; Time.s_time += Time.deltaTime;
			s_keysDown = s_pressed; s_keysUp = s_released;
			s_pressed = new HashSet<KeyCode>(); s_released = new HashSet<KeyCode>();

			Behaviour[] list = s_behaviours.ToArray();
			foreach (Behaviour b in list)
				if (!b.m_started && b.m_awoken && b.isActiveAndEnabled)
				{
					b.m_started = true;
					IEnumerator e = Call(b, "Start") as IEnumerator;
					if (e != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, e, "Start");
				}
			// FixedUpdate runs exactly once per frame, right before Update and with the frame's
			// variable deltaTime, unlike Unity, which runs it zero or more times per frame on the
			// fixed timestep.
			CallAll(list, "FixedUpdate");
			CallAll(list, "Update");
			RunCoroutines();
			RunInvokes();
			CallAll(list, "LateUpdate");
			RunDestroys();
			ApplyLevels();
			s_gameObjects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}
		public static void Frames(int n, float dt = 1f / 30f) { for (int i = 0; i < n; i++) Frame(dt); }
		/// <summary>Runs frames until done() (checked before each frame) or maxFrames; returns done().</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames = 3000, float dt = 1f / 30f)
		{
			for (int i = 0; i < maxFrames; i++) { if (done()) return true; Frame(dt); }
			return done();
		}

		/// <summary>Holds or releases a key; GetKeyDown/GetKeyUp are true during the next frame.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && s_keys.Add(key)) s_pressed.Add(key);
			if (!down && s_keys.Remove(key)) s_released.Add(key);
		}
		public static void SetTouches(params Touch[] touches) { s_touches = touches != null ? (Touch[])touches.Clone() : new Touch[0]; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		/// <summary>The application gets or loses the focus: OnApplicationFocus(focused) goes to every active object.</summary>
		public static void SetFocus(bool focused)
		{
			foreach (GameObject go in s_gameObjects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null) Send(go, "OnApplicationFocus", focused, true, SendMessageOptions.DontRequireReceiver, 2);
		}

		// ---------------------------------------------------------------- world

		internal static void Register(Object o)
		{
			if (o is GameObject) s_gameObjects.Add((GameObject)o);
			else if (o is Behaviour) s_behaviours.Add((Behaviour)o);
		}
		internal static List<GameObject> AllGameObjects() { return s_gameObjects; }
		internal static List<Object> FindObjects(Type type)
		{
			var r = new List<Object>();
			foreach (GameObject go in s_gameObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (Component c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		/// <summary>Runs `change` (activation or reparenting) and delivers Awake/OnEnable or OnDisable to every object
		/// of the subtree whose activeInHierarchy changed.</summary>
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			var tree = new List<GameObject>();
			CollectTree(root, tree);
			var before = tree.ConvertAll(g => g.activeInHierarchy);
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (g.m_destroyed || g.activeInHierarchy == before[i]) continue;
				if (before[i]) { foreach (Component c in g.m_components.ToArray()) Deactivate(c, true); }
				else ActivateObject(g);
			}
		}
		internal static void ActivateTree(GameObject go)
		{
			var tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) if (g.activeInHierarchy) ActivateObject(g);
		}
		static void ActivateObject(GameObject g)
		{
			foreach (Component c in g.m_components.ToArray()) { if (!g.activeInHierarchy) break; Activate(c); }
		}
		static void CollectTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.m_children) CollectTree(t.m_gameObject, into);
		}

		/// <summary>Awake (once) then OnEnable (if enabled) on a component of an active object.</summary>
		internal static void Activate(Component c)
		{
			if (c is Transform || c.m_destroyed) return;
			if (!c.m_awoken) { c.m_awoken = true; Call(c, "Awake"); }
			if (c.IsEnabled && !c.m_live && !c.m_destroyed && c.m_gameObject.activeInHierarchy) { c.m_live = true; Call(c, "OnEnable"); }
		}
		internal static void Deactivate(Component c, bool stopCoroutines)
		{
			if (c.m_live) { c.m_live = false; Call(c, "OnDisable"); }
			if (stopCoroutines && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
		}

		internal static void ScheduleDestroy(Object obj, float t) { s_destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t)); }
		static void RunDestroys()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var due = s_destroys.FindAll(d => d.Value <= Time.s_time);
				if (due.Count == 0) return;
				s_destroys.RemoveAll(d => d.Value <= Time.s_time);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component)
			{
				Component c = (Component)obj;
				Deactivate(c, true);
				if (c.m_awoken) Call(c, "OnDestroy");
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}
		static void DestroyGameObject(GameObject go)
		{
			var tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) foreach (Component c in g.m_components.ToArray()) Deactivate(c, true);
			foreach (GameObject g in tree) foreach (Component c in g.m_components.ToArray()) if (c.m_awoken && !c.m_destroyed && !(c is Transform)) Call(c, "OnDestroy");
			foreach (GameObject g in tree) { g.m_destroyed = true; foreach (Component c in g.m_components) c.m_destroyed = true; }
			Transform p = go.transform.m_parent;
			if (p != null) { p.m_children.Remove(go.transform); go.transform.m_parent = null; }
		}

		// ---------------------------------------------------------------- levels

		internal static void QueueLevel(string name, bool additive)
		{
			if (name == null || !s_scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings (Host.RegisterScene).");
				return;
			}
			s_pendingLevels.Add(new KeyValuePair<string, bool>(name, additive));
		}
		static void ApplyLevels()
		{
			for (int n = s_pendingLevels.Count; n > 0 && s_pendingLevels.Count > 0; n--)   // loads asked by a builder wait for the next frame
			{
				var level = s_pendingLevels[0];
				s_pendingLevels.RemoveAt(0);
				if (!level.Value)
					foreach (GameObject go in s_gameObjects.ToArray())
						if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyGameObject(go);
				s_loadedLevelName = level.Key;
				try { s_scenes[level.Key](); } catch (Exception e) { Report(e); }
			}
		}

		// ---------------------------------------------------------------- calls by name

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static bool IsEngineBase(Type t) { return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object); }

		/// <summary>Parameterless instance method `name` of the most derived class declaring it (any accessibility).</summary>
		static MethodInfo FindMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && !IsEngineBase(t) && m == null; t = t.BaseType)
				m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
			s_methods[key] = m;
			return m;
		}
		/// <summary>Method `name` taking the value (or nothing) — the one-argument form is preferred when a value is given.</summary>
		static MethodInfo FindMessageMethod(Type type, string name, object value, bool hasArg, out bool passArg)
		{
			passArg = false;
			if (!hasArg) return FindMethod(type, name);
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				MethodInfo zero = null;
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) zero = m;
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { passArg = true; return m; }
				}
				if (zero != null) return zero;
			}
			return null;
		}
		static object Invoke(Component target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Report(e); return null; }
		}
		internal static object Call(Component target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			return m == null ? null : Invoke(target, m, null);
		}
		internal static object CallByName(Component target, string name, object value, bool hasArg)
		{
			bool passArg;
			MethodInfo m = FindMessageMethod(target.GetType(), name, value, hasArg, out passArg);
			return m == null ? null : Invoke(target, m, passArg ? new[] { value } : null);
		}
		static void CallAll(Behaviour[] list, string name)
		{
			foreach (Behaviour b in list) if (b.m_started && b.isActiveAndEnabled) Call(b, name);
		}
		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			string text = e.ToString();
			int cut = text.IndexOf("\n   at InvokeStub_", StringComparison.Ordinal);
			if (cut < 0) cut = text.IndexOf("\n   at System.Reflection.", StringComparison.Ordinal);
			Write("Exception: " + (cut > 0 ? text.Substring(0, cut) : text));
		}

		/// <summary>mode 0: the object; 1: it and its parents; 2: it and its children. Inactive objects receive nothing.</summary>
		internal static void Send(GameObject go, string name, object value, bool hasArg, SendMessageOptions options, int mode)
		{
			var targets = new List<GameObject>();
			if (mode == 1) for (Transform t = go.transform; t != null; t = t.m_parent) targets.Add(t.m_gameObject);
			else if (mode == 2) CollectTree(go, targets);
			else targets.Add(go);
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray())
				{
					if (c is Transform || c.m_destroyed) continue;
					bool passArg;
					MethodInfo m = FindMessageMethod(c.GetType(), name, value, hasArg, out passArg);
					if (m == null) continue;
					received = true;
					IEnumerator e = Invoke(c, m, passArg ? new[] { value } : null) as IEnumerator;
					if (e != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, e, name);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// ---------------------------------------------------------------- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("Coroutine is null"); return null; }
			if (mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = mb, m_routine = routine, m_name = name };
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			c.m_lastStepFrame = Time.frameCount;
			c.m_waitFor = null;
			c.m_resumeAt = 0;
			while (!c.m_done)
			{
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); c.m_done = true; return; }
				if (c.m_done) return;
				if (!more) { c.m_stack.Pop(); if (c.m_stack.Count == 0) c.m_done = true; continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.m_resumeAt = Time.s_time + ((WaitForSeconds)y).m_Seconds;
				else if (y is Coroutine) c.m_waitFor = (Coroutine)y;
				// Only WaitForSeconds and another Coroutine set a wait condition. Any other
				// yielded value resumes on the next frame's coroutine pass after Update. That
				// includes null, WaitForEndOfFrame and WaitForFixedUpdate. This differs from
				// Unity, which resumes WaitForEndOfFrame at the end of the frame and
				// WaitForFixedUpdate after the physics step.
				return;
			}
		}
		static void RunCoroutines()
		{
			for (bool stepped = true; stepped; )
			{
				stepped = false;   // another pass lets a routine waiting for one that just ended go on in this frame
				foreach (Coroutine c in s_coroutines.ToArray())
				{
					if (c.m_done) continue;
					if (c.m_owner.m_destroyed || !c.m_owner.m_gameObject.activeInHierarchy) { c.m_done = true; continue; }
					if (c.m_lastStepFrame == Time.frameCount || Time.s_time < c.m_resumeAt) continue;
					if (c.m_waitFor != null && !c.m_waitFor.m_done) continue;
					Step(c);
					stepped = true;
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}
		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_coroutines) if (c.m_owner == (object)mb && which(c)) c.m_done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
		{
			if (FindMethod(mb.GetType(), name) == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			s_invokes.Add(new InvokeEntry { mb = mb, name = name, at = Time.s_time + time, repeat = repeat });
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.dead) continue;
				if (e.mb.m_destroyed) { e.dead = true; continue; }
				if (Time.s_time < e.at) continue;
				if (e.repeat > 0f) e.at += e.repeat; else e.dead = true;
				Call(e.mb, e.name);
			}
			s_invokes.RemoveAll(e => e.dead);
		}

		// ---------------------------------------------------------------- misc

		internal static void Write(string line)
		{
			lock (Log) { Console.WriteLine(line); Log.Add(line); }
		}
		static string NewTempFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "MotionSport-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
