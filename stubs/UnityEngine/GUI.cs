// Stand-in for the engine's immediate-mode GUI (UnityEngine.GUILayout): nothing is drawn; each frame's
// controls are recorded, a button returns true in the frame the host clicks the control with its
// text, and a text field gets the text the host typed at its end.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle textField { get; set; } = new GUIStyle();
		public GUIStyle scrollView { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption { }

	internal static class GUI
	{
		static List<string> s_Texts = new List<string>(), s_Last = new List<string>();
		static string s_Click, s_Typed;
		static int s_ClickIndex;
		internal static bool s_Clicked, s_TypedTaken;

		internal static List<string> LastFrame { get { return s_Last; } }
		internal static void Click(string text, int index)
		{
			s_Click = text;
			s_ClickIndex = index;
			s_Clicked = false;
		}
		internal static void Type(string text)
		{
			s_Typed = text;
			s_TypedTaken = false;
		}
		internal static void BeginFrame() { s_Texts = new List<string>(); }
		internal static void EndFrame()
		{
			s_Last = s_Texts;
			s_Click = null;
		}
		internal static bool Control(string kind, string text)
		{
			s_Texts.Add(kind + " " + text);
			if (s_Click == null || text.Trim() != s_Click || s_ClickIndex-- != 0) { return false; }
			s_Click = null;
			s_Clicked = true;
			return true;
		}
		internal static string Field(string text)
		{
			if (s_Typed != null) {
				text += s_Typed;
				s_Typed = null;
				s_TypedTaken = true;
			}
			s_Texts.Add("[field] " + text);
			return text;
		}
	}

	public static class GUILayout
	{
		/// <summary>
		/// The style and options are ignored here, unlike the engine, which sizes and draws the
		/// control with them; true comes only from a host click that GUI.Control matches.
		/// </summary>
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Control("[button]", text); }
		/// <summary>
		/// This is true once per host click, like Button here, unlike the engine's RepeatButton,
		/// which is true in every frame the button is held down.
		/// </summary>
		public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Control("[button]", text); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Control("[box]", text); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Field(text); }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}
