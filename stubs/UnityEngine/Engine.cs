// Stand-in for the engine's player loop (UnityEngine): the scene's objects, script messages found by
// name, Awake/Start/OnEnable timing, coroutines, deferred Destroy, Instantiate and the frame order.
// The host program drives it: Frame() runs one simulated frame of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Component> s_PendingStart = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		// While set, new objects are templates (assets) that never run.
		internal static bool s_AssetMode;
		static bool s_Cloning;

		/// <summary>Every line the scripts logged, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Where log lines are also written (the host's console), or null.</summary>
		public static System.IO.TextWriter Out = Console.Out;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>The data folder: Application.persistentDataPath, where PlayerPrefs are kept.</summary>
		public static string DataPath = ".";
		/// <summary>Debug.isDebugBuild.</summary>
		public static bool DebugBuild = true;

		// ---- what the host feeds in ----

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
		/// <summary>Holds a touch (and mouse button 0) at a screen point from the next frame on.</summary>
		public static void Touch(float x, float y) { Input.Queue(new Vector2(x, y)); }
		public static void Release() { Input.Queue("release"); }
		/// <summary>Presses a key in the next frame (GetKeyDown) and lifts it in the one after (GetKeyUp).</summary>
		public static void PressKey(KeyCode key) { Input.Queue(key); }
		/// <summary>A contact between a and b in the next fixed step, sent to both as the engine would; false if either can't touch.</summary>
		public static bool Collide(GameObject a, GameObject b) { return Physics.Collide(a, b, false); }
		public static bool Trigger(GameObject a, GameObject b) { return Physics.Collide(a, b, true); }
		/// <summary>Runs one frame in which the GUI control with that text (the index-th of them) is clicked; false if none was.</summary>
		public static bool ClickGUI(string text, int index)
		{
			GUI.Click(text, index);
			Frame();
			return GUI.s_Clicked;
		}
		/// <summary>Runs one frame in which the GUI text field takes the text; false if none did.</summary>
		public static bool TypeGUI(string text)
		{
			GUI.Type(text);
			Frame();
			return GUI.s_TypedTaken;
		}
		/// <summary>The GUI controls of the last frame, one "[kind] text" line each.</summary>
		public static List<string> GUITexts() { return GUI.LastFrame; }
		/// <summary>Ends the run as the player does: saved preferences are written.</summary>
		public static void Shutdown() { PlayerPrefs.Save(); }
		static readonly List<string> s_PendingScenes = new List<string>();
		/// <summary>An additive load is done at the end of the frame it is asked in, as the engine does.</summary>
		internal static void LoadScene(string name) { s_PendingScenes.Add(name); }
		static void LoadPendingScenes()
		{
			string[] names = s_PendingScenes.ToArray();
			s_PendingScenes.Clear();
			foreach (string name in names) {
				Action build;
				if (s_Scenes.TryGetValue(name, out build)) { BuildScene(build); }
				else { Debug.LogError("Level '" + name + "' couldn't be loaded"); }
			}
		}
		static List<Component> s_Scene;
		/// <summary>Builds a scene as the engine loads one: every object and field is in place before
		/// the first Awake runs.</summary>
		public static void BuildScene(Action build)
		{
			List<Component> outer = s_Scene;
			s_Scene = new List<Component>();
			try {
				build();
			} finally {
				List<Component> built = s_Scene;
				s_Scene = outer;
				foreach (Component c in built) { Join(c); }
			}
		}

		internal static void Write(string line)
		{
			Log.Add(line);
			if (Out != null) { Out.WriteLine(line); }
		}

		internal static void Register(GameObject go)
		{
			if (s_AssetMode) { go.m_Asset = true; } else { s_Objects.Add(go); }
		}
		internal static List<GameObject> Objects { get { return s_Objects; } }
		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray()) { if (!go.m_Destroyed) { yield return go; } }
		}
		internal static IEnumerable<Component> LiveComponents()
		{
			foreach (Component c in s_Components.ToArray()) { if (!c.m_Destroyed) { yield return c; } }
		}
		/// <summary>The scene's root objects, for the host's dump.</summary>
		public static List<GameObject> Roots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in LiveObjects()) { if (go.transform.parent == null) { list.Add(go); } }
			return list;
		}

		/// <summary>A script or component class by its name, as AddComponent(string) and the views name them.</summary>
		public static Type FindType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) { return t; }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { break; }
				t = null;
			}
			s_Types[name] = t;
			return t;
		}

		// ---- components and messages ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (go.m_Asset || s_Cloning) { return c; }
			if (s_Scene != null) { s_Scene.Add(c); } else { Join(c); }
			return c;
		}
		static void Join(Component c)
		{
			s_Components.Add(c);
			if (c is MonoBehaviour) { s_PendingStart.Add(c); }
			if (c.m_GameObject.m_Active) { Awaken(c); }
		}
		static void Awaken(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed) { return; }
			c.m_Awoken = true;
			Call(c, "Awake", null);
			Refresh(c);
		}
		// Calls OnEnable/OnDisable when the component starts or stops running.
		static void Refresh(Component c)
		{
			bool live = c.m_Awoken && c.IsLive;
			if (live == c.m_Enabled) { return; }
			c.m_Enabled = live;
			c.OnEngineEnable(live);
			Call(c, live ? "OnEnable" : "OnDisable", null);
		}
		internal static void UpdateEnabled(Behaviour b) { if (b.m_GameObject != null) { Refresh(b); } }
		internal static void SetActive(GameObject go, bool state)
		{
			if (go.m_Active == state) { return; }
			go.m_Active = state;
			if (go.m_Asset || go.m_Destroyed) { return; }
			if (!state) { StopCoroutines(go, null); }
			foreach (Component c in go.m_Components.ToArray()) {
				if (state && !c.m_Awoken) { Awaken(c); } else { Refresh(c); }
			}
		}

		/// <summary>The most-derived method of that name, public or private; one taking an argument when value is given.</summary>
		internal static MethodInfo FindMethod(Type type, string name) { return FindMethod(type, name, false); }
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (!s_Methods.TryGetValue(key, out found)) {
				found = new MethodInfo[0];
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
					List<MethodInfo> list = new List<MethodInfo>();
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { list.Add(m); }
					}
					if (list.Count > 0) { found = list.ToArray(); break; }
				}
				s_Methods[key] = found;
			}
			foreach (MethodInfo m in found) {
				if ((m.GetParameters().Length == 1) == withArg) { return m; }
			}
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>Calls a message on one component; returns false when it has no such method.</summary>
		static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, arg != null);
			if (m == null) { return false; }
			object result = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && arg is IConvertible && ps[0].ParameterType.IsPrimitive && !ps[0].ParameterType.IsInstanceOfType(arg)) {
				arg = Convert.ChangeType(arg, ps[0].ParameterType);
			}
			try {
				result = m.Invoke(c, ps.Length == 1 ? new object[] { arg } : null);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
			} catch (ArgumentException e) {
				LogException(e);
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour) { StartCoroutine((MonoBehaviour)c, routine); }
			return true;
		}
		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.m_Active && !go.m_Destroyed) {
				foreach (Component c in go.m_Components.ToArray()) {
					if (c is MonoBehaviour && !c.m_Destroyed && Call(c, name, value)) { received = true; }
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
			}
		}

		/// <summary>Sends a message to every running script, as the engine does for OnApplicationPause.</summary>
		public static void Broadcast(string name, object arg)
		{
			foreach (Component c in s_Components.ToArray()) {
				if (c is MonoBehaviour && c.IsLive && c.m_Awoken) { Call(c, name, arg); }
			}
		}
		static void Tick(string name)
		{
			foreach (Component c in s_Components.ToArray()) {
				if (c.m_Started && c.IsLive) { Call(c, name, null); }
			}
		}

		// ---- the frame ----

		/// <summary>Runs one frame: Start, FixedUpdate and the physics step, Update, coroutines,
		/// animation and sound, LateUpdate, OnGUI, end-of-frame coroutines, then the destroys and additive loads.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			Tick("FixedUpdate");
			Physics.Step();
			Tick("Update");
			RunCoroutines(false);
			foreach (Component c in s_Components.ToArray()) {
				if (c.IsLive && c.m_Awoken) { c.EngineUpdate(); }
			}
			Tick("LateUpdate");
			GUI.BeginFrame();
			Tick("OnGUI");
			GUI.EndFrame();
			ProcessDestroys();
			RunCoroutines(true);
			ProcessDestroys();
			LoadPendingScenes();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			bool again = true;
			while (again) {
				again = false;
				foreach (Component c in s_PendingStart.ToArray()) {
					if (c.m_Destroyed) { s_PendingStart.Remove(c); continue; }
					if (!c.m_Awoken || !c.IsLive) { continue; }
					s_PendingStart.Remove(c);
					c.m_Started = true;
					Call(c, "Start", null);
					again = true;
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) { return null; }
			if (owner.m_Destroyed || !owner.m_GameObject.m_Active) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.m_Running) { return; }
			co.m_Running = true;
			for (int guard = 0; !co.m_Done; guard++) {
				bool more = false;
				try {
					more = co.m_Routine.MoveNext();
				} catch (Exception e) {
					LogException(e);
				}
				if (co.m_Done) { break; }
				if (!more) { Finish(co); break; }
				object y = co.m_Routine.Current;
				co.m_YieldFrame = Time.frameCount;
				co.m_WaitTime = -1;
				co.m_EndOfFrame = false;
				co.m_Waiting = false;
				Coroutine child = y as Coroutine;
				WWW www = y as WWW;
				if (y is AsyncOperation && guard < 1000) { continue; }
				if (www != null) { www.Wait(); continue; }
				if (child != null) {
					if (child.m_Done && guard < 1000) { continue; }
					child.m_Waiters.Add(co);
					co.m_Waiting = true;
				} else if (y is WaitForSeconds) {
					co.m_WaitTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				} else if (y is WaitForEndOfFrame) {
					co.m_EndOfFrame = true;
				}
				break;
			}
			co.m_Running = false;
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			foreach (Coroutine w in co.m_Waiters.ToArray()) {
				if (!w.m_Done) { Step(w); }
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray()) {
				if (co.m_Done) { continue; }
				// Anything else yielded waits a frame; WaitForSeconds waits simulated time as well.
				bool due = endOfFrame ? co.m_EndOfFrame
					: !co.m_EndOfFrame && !co.m_Waiting && co.m_YieldFrame < Time.frameCount && Time.time >= co.m_WaitTime;
				if (due) { Step(co); }
			}
		}

		internal static void StopCoroutines(GameObject go, Component only)
		{
			foreach (Coroutine co in s_Coroutines.ToArray()) {
				if (co.m_Owner.m_GameObject == go && (only == null || co.m_Owner == only)) {
					co.m_Done = true;
					s_Coroutines.Remove(co);
				}
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj)
		{
			if (obj == null || s_DestroyQueue.Contains(obj)) { return; }
			if (obj is GameObject || obj is Component) { s_DestroyQueue.Add(obj); }
		}

		static void ProcessDestroys()
		{
			while (s_DestroyQueue.Count > 0) {
				Object obj = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (obj.m_Destroyed) { continue; }
				GameObject go = obj as GameObject;
				if (go != null) {
					List<GameObject> tree = go.transform.Subtree();
					go.transform.SetParentLocal(null);
					// Every OnDisable of the tree runs before anything is destroyed, as in the engine.
					foreach (GameObject g in tree) {
						foreach (Component c in g.m_Components.ToArray()) { Disable(c); }
					}
					foreach (GameObject g in tree) {
						foreach (Component c in g.m_Components.ToArray()) { Kill(c); }
						g.m_Destroyed = true;
						s_Objects.Remove(g);
					}
				} else if (!(obj is Transform)) {
					Component c = (Component)obj;
					Kill(c);
					c.m_GameObject.m_Components.Remove(c);
				}
			}
		}
		static void Disable(Component c)
		{
			if (c.m_Destroyed || !c.m_Enabled) { return; }
			c.m_Enabled = false;
			c.OnEngineEnable(false);
			Call(c, "OnDisable", null);
		}
		static void Kill(Component c)
		{
			if (c.m_Destroyed) { return; }
			Disable(c);
			StopCoroutines(c.m_GameObject, c);
			if (c.m_Awoken) { Call(c, "OnDestroy", null); }
			c.m_Destroyed = true;
			s_Components.Remove(c);
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null) { src = srcComp.m_GameObject; }
			if (src == null) { return original.CloneAsset(); }

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool asset = s_AssetMode;
			s_AssetMode = false;
			s_Cloning = true;
			GameObject clone;
			try {
				clone = CloneTree(src, map);
				foreach (KeyValuePair<Object, Object> pair in map) {
					Component from = pair.Key as Component;
					if (from != null) { ((Component)pair.Value).CopyFrom(from, map); }
				}
			} finally {
				s_Cloning = false;
				s_AssetMode = asset;
			}
			clone.name = src.name + "(Clone)";
			foreach (GameObject g in clone.transform.Subtree()) {
				foreach (Component c in g.m_Components.ToArray()) {
					if (!(c is Transform)) { Join(c); }
				}
			}
			return srcComp != null ? map[srcComp] : clone;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_Active = src.m_Active;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.m_Components) {
				if (!(c is Transform) && !c.m_Destroyed) { map[c] = AddComponent(dst, c.GetType()); }
			}
			foreach (Transform child in src.transform.m_Children) {
				CloneTree(child.gameObject, map).transform.SetParentLocal(dst.transform);
			}
			return dst;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		/// <summary>The fields a copy carries: every field of the engine's own classes; public or
		/// [SerializeField] fields of scripts and [Serializable] classes, as the engine serialises them.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields)) { return fields; }
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || (f.IsInitOnly && !engine)) { continue; }
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) { list.Add(f); }
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		internal static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) { return null; }
			Object o = v as Object;
			if (o != null) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsArray) {
				Array src = (Array)v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) { dst.SetValue(CopyValue(src.GetValue(i), map), i); }
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)v;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object e in src) { dst.Add(CopyValue(e, map)); }
				return dst;
			}
			if (t.IsClass && t != typeof(string) && t.IsSerializable) {
				object dst = New(t);
				foreach (FieldInfo f in SerializedFields(t)) { f.SetValue(dst, CopyValue(f.GetValue(v), map)); }
				return dst;
			}
			return v;
		}

		/// <summary>A new instance as the engine's deserialiser makes one: with its field initialisers when it has a parameterless constructor.</summary>
		internal static object New(Type t)
		{
			return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// ---- queries for the host and Resources ----

		internal static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>();
			if (type == typeof(GameObject)) {
				foreach (GameObject go in LiveObjects()) { list.Add(go); }
			} else {
				foreach (Component c in LiveComponents()) { if (type.IsInstanceOfType(c)) { list.Add(c); } }
			}
			Array result = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) { result.SetValue(list[i], i); }
			return (Object[])result;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
		internal bool m_Done, m_Running, m_EndOfFrame, m_Waiting;
		internal int m_YieldFrame;
		internal float m_WaitTime = -1;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }
}
