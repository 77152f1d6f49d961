// Stand-in for the engine's rendering, legacy animation and audio (UnityEngine). Nothing is drawn or
// heard: renderers, materials and cameras keep their values, animation clips advance with simulated
// time, and sounds are written to the log with their clip and volume.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, unlike the engine, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object> { { "_Color", Color.white } };
		public Material(Shader shader) { name = shader != null ? shader.name : ""; }
		internal Material(string name) { this.name = name; }
		public Texture mainTexture { get; set; }
		public Color color { get { return (Color)m_Props["_Color"]; } set { m_Props["_Color"] = value; } }
		/// <summary>
		/// Only _Color and names already given to SetColor or SetFloat count here, unlike the
		/// engine, where the material's shader decides which properties exist.
		/// </summary>
		public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
		public float GetFloat(string propertyName)
		{
			object v;
			return m_Props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f;
		}
		internal override Object CloneAsset()
		{
			Material m = new Material(name) { mainTexture = mainTexture };
			foreach (KeyValuePair<string, object> p in m_Props) { m.m_Props[p.Key] = p.Value; }
			return m;
		}
	}

	public class Renderer : Component
	{
		Material m_Shared;
		bool m_Instanced;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instanced = false; } }
		/// <summary>This renderer's own copy of its material, made on first use as the engine does.</summary>
		public Material material
		{
			get
			{
				if (!m_Instanced) {
					m_Shared = m_Shared != null ? (Material)m_Shared.CloneAsset() : new Material(name);
					m_Instanced = true;
				}
				return m_Shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public float fieldOfView { get; set; } = 60f;
		/// <summary>Half the view's height in world units; the view is orthographic here.</summary>
		public float orthographicSize { get; set; } = 1f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		float UnitsPerPixel { get { return 2f * orthographicSize / pixelRect.height; } }
		/// <summary>
		/// Rotation and fieldOfView are ignored here, so the camera always maps as an unrotated
		/// orthographic view looking along z, unlike the engine, which projects by its orientation
		/// and projection mode.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			Vector3 d = position - transform.position;
			return new Vector3(r.x + r.width / 2 + d.x / UnitsPerPixel, r.y + r.height / 2 + d.y / UnitsPerPixel, d.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return transform.position + new Vector3((position.x - r.x - r.width / 2) * UnitsPerPixel, (position.y - r.y - r.height / 2) * UnitsPerPixel, position.z);
		}
	}

	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, LowerLeft, LowerRight }

	public class GUIText : Behaviour
	{
		public string text { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
	}

	public class AnimationState
	{
		internal bool m_Playing;
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
	}

	/// <summary>Legacy animation: clips by name with a length (from the view's file), advanced with simulated time.</summary>
	public class Animation : Behaviour
	{
		[Serializable]
		internal class Clip
		{
			public string name;
			public float length;
		}
		[SerializeField] internal Clip[] clips = new Clip[0];
		[NonSerialized] Dictionary<string, AnimationState> m_States;

		public AnimationState this[string name]
		{
			get
			{
				if (m_States == null) {
					m_States = new Dictionary<string, AnimationState>();
					foreach (Clip c in clips) { m_States[c.name] = new AnimationState { name = c.name, length = c.length }; }
				}
				AnimationState s;
				return m_States.TryGetValue(name, out s) ? s : null;
			}
		}
		public bool isPlaying
		{
			get
			{
				foreach (Clip c in clips) { if (this[c.name].m_Playing) { return true; } }
				return false;
			}
		}
		/// <summary>Plays the default (first) clip.</summary>
		public bool Play() { return clips.Length > 0 && Play(clips[0].name); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			Stop();
			if (s.speed < 0 && s.time <= 0) { s.time = s.length; }
			if (s.speed >= 0 && s.time >= s.length) { s.time = 0; }
			s.m_Playing = true;
			return true;
		}
		public void Stop()
		{
			foreach (Clip c in clips) { Stop(c.name); }
		}
		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) {
				s.m_Playing = false;
				s.time = 0;
			}
		}
		internal override void EngineUpdate()
		{
			foreach (Clip c in clips) {
				AnimationState s = this[c.name];
				if (!s.m_Playing) { continue; }
				s.time += Time.deltaTime * s.speed;
				// Every clip stops at its end, or at its start when run backwards, here; the
				// engine's wrap modes such as looping are not applied.
				if (s.time >= s.length || s.time <= 0 && s.speed < 0) {
					s.time = Mathf.Clamp(s.time, 0, s.length);
					s.m_Playing = false;
				}
			}
		}
	}

	public class AudioClip : Object
	{
		public const int Frequency = 44100;
		public float length { get; internal set; }
		/// <summary>
		/// Every clip here has the fixed 44100 Hz rate, unlike the engine, where the frequency
		/// comes from the clip's own data.
		/// </summary>
		public int samples { get { return (int)(length * Frequency); } }
		/// <summary>A placeholder clip: it has a name and a length, and no sound.</summary>
		public static AudioClip Placeholder(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	/// <summary>Plays placeholder clips: play, stop and pause are logged with the clip and volume.</summary>
	public class AudioSource : Behaviour
	{
		float m_Volume = 1f, m_OneShotLeft;
		bool m_Playing, m_Paused, m_Started;
		readonly List<Action> m_Starts = new List<Action>();
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float time { get; set; }
		public int timeSamples { get { return (int)(time * AudioClip.Frequency); } set { time = (float)value / AudioClip.Frequency; } }
		public bool isPlaying { get { return m_Playing && !m_Paused || m_OneShotLeft > 0; } }

		void Say(string what, AudioClip c) { Engine.Write(string.Format("[Sound] {0} {1} (volume {2:0.00})", what, c != null ? c.name : "(no clip)", m_Volume)); }
		/// <summary>A play or one-shot is written once the frame's scripts are done, with the volume they set meanwhile: the volume it is heard at.</summary>
		void SayStarts()
		{
			Action[] starts = m_Starts.ToArray();
			m_Starts.Clear();
			foreach (Action say in starts) { say(); }
		}
		public void Play()
		{
			if (!m_Paused) { time = 0; }
			m_Playing = clip != null;
			m_Paused = false;
			AudioClip c = clip;
			m_Starts.Add(() => Say("play", c));
		}
		/// <summary>
		/// The delay is ignored here and the clip starts at once, unlike the engine, which starts
		/// it that many samples later.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop()
		{
			SayStarts();
			if (m_Playing || m_Paused) { Say("stop", clip); }
			m_Playing = m_Paused = false;
			m_OneShotLeft = 0;
			time = 0;
		}
		public void Pause()
		{
			SayStarts();
			if (m_Playing && !m_Paused) { Say("pause", clip); }
			m_Paused = m_Playing;
		}
		public void PlayOneShot(AudioClip clip)
		{
			m_Starts.Add(() => Say("one-shot", clip));
			if (clip != null) { m_OneShotLeft = Math.Max(m_OneShotLeft, clip.length); }
		}
		internal override void OnEngineEnable(bool enabled)
		{
			if (enabled && !m_Started) {
				m_Started = true;
				if (playOnAwake && clip != null) { Play(); }
			}
		}
		internal override void EngineUpdate()
		{
			SayStarts();
			m_OneShotLeft -= Time.deltaTime;
			if (!m_Playing || m_Paused || clip == null) { return; }
			time += Time.deltaTime;
			if (time >= clip.length) {
				if (loop && clip.length > 0) { time %= clip.length; } else { m_Playing = false; time = 0; }
			}
		}
	}
}
