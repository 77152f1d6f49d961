// Stand-in for the engine's runtime services (UnityEngine): simulated time, the log, the application,
// saved preferences, the device, the screen and input as the host program sets them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		const float Step = 1f / 60f;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// The setter ignores its value and the step stays 1/60, unlike Unity, which stores the new
		/// fixed step.
		/// </summary>
		public static float fixedDeltaTime { get { return Step; } set { } }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = Step * timeScale;
			time += deltaTime;
			// Advances by the fixed step each frame, not by the wall clock that Unity reads.
			realtimeSinceStartup += Step;
		}
	}

	public static class Debug
	{
		/// <summary>True in the example, as in a development build.</summary>
		public static bool isDebugBuild { get { return Engine.DebugBuild; } }
		public static void Log(object message) { Engine.Write(Convert.ToString(message)); }
		public static void LogWarning(object message) { Engine.Write("Warning: " + message); }
		public static void LogError(object message) { Engine.Write("Error: " + message); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		/// <summary>Not Android: the device bridge is never the platform here.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// Always reports a local network, unlike Unity, which reports the device's real
		/// connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string persistentDataPath { get { return Engine.DataPath; } }
		/// <summary>Runs the scene builder the host registered under that name, at the end of the frame.</summary>
		public static void LoadLevelAdditive(string name) { Engine.LoadScene(name); }
		public static void OpenURL(string url) { Engine.Write("[OpenURL] " + url); }
		public static void Quit()
		{
			Engine.Write("[Quit]");
			Engine.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return ((uint)Environment.MachineName.GetHashCode()).ToString("x8"); } }
		public static string deviceModel { get { return "Headless"; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Write("[Vibrate]"); }
	}

	/// <summary>Saved preferences: kept in memory, read from the data folder at start and written on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) {
					s_Values = new Dictionary<string, object>();
					if (File.Exists(FilePath)) {
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath))) {
							foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
								JsonElement v = p.Value.GetProperty("v");
								switch (p.Value.GetProperty("t").GetString()) {
								case "int": s_Values[p.Name] = v.GetInt32(); break;
								case "float": s_Values[p.Name] = v.GetSingle(); break;
								default: s_Values[p.Name] = v.GetString(); break;
								}
							}
						}
					}
				}
				return s_Values;
			}
		}
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataPath);
			Dictionary<string, object> file = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> p in Values) {
				file[p.Key] = new Dictionary<string, object> { { "t", p.Value is int ? "int" : p.Value is float ? "float" : "string" }, { "v", p.Value } };
			}
			File.WriteAllText(FilePath, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum KeyCode { None, Escape, L }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>Input as the host program feeds it: one touch (also mouse button 0) and key presses.
	/// A press or release takes effect in the next frame; Down and Up hold for one frame.</summary>
	public static class Input
	{
		static readonly Queue<object> s_Queue = new Queue<object>();
		static readonly List<KeyCode> s_KeysDown = new List<KeyCode>(), s_KeysUp = new List<KeyCode>();
		static bool s_Held, s_Down, s_Up;
		static Touch s_Touch;

		internal static void Queue(object inputEvent) { s_Queue.Enqueue(inputEvent); }
		internal static void BeginFrame()
		{
			s_KeysUp.AddRange(s_KeysDown);
			s_KeysDown.Clear();
			if (s_Held) { s_Touch.phase = TouchPhase.Stationary; }
			if (s_Queue.Count == 0) { return; }
			object e = s_Queue.Dequeue();
			if (e is KeyCode) {
				s_KeysDown.Add((KeyCode)e);
			} else if (e is Vector2) {
				Vector2 p = (Vector2)e;
				s_Touch.phase = !s_Held ? TouchPhase.Began : (p - s_Touch.position).magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
				s_Down = !s_Held;
				s_Held = true;
				s_Touch.position = p;
			} else if (s_Held) {
				s_Touch.phase = TouchPhase.Ended;
				s_Held = false;
				s_Up = true;
			}
		}
		internal static void EndFrame()
		{
			s_Down = s_Up = false;
			s_KeysUp.Clear();
		}

		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
		public static Vector3 mousePosition { get { return s_Touch.position; } }
		public static int touchCount { get { return s_Held || s_Up ? 1 : 0; } }
		/// <summary>
		/// True only in the frame the key went down, unlike Unity, where GetKey holds for as long
		/// as the key is pressed.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
		/// <summary>
		/// The index is ignored and the one touch is returned for any value, unlike Unity, which
		/// throws for an index outside touchCount.
		/// </summary>
		public static Touch GetTouch(int index) { return s_Touch; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
