// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// the device - Input (no touches, keys or clicks unless the host sets them through Host), Screen,
// and immediate-mode GUI (draws nothing; a button is pressed only when the host says so).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal sealed class Buttons
		{
			internal readonly HashSet<string> held = new HashSet<string>();
			internal readonly HashSet<string> down = new HashSet<string>();
			internal void Clear() { held.Clear(); down.Clear(); }
		}
		internal static readonly Buttons s_keys = new Buttons();
		internal static readonly Buttons s_mouse = new Buttons();
		internal static Vector3 s_mousePosition;
		internal static Touch[] s_touches = new Touch[0];

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool GetKey(KeyCode key) { return s_keys.held.Contains(key.ToString()); }
		public static bool GetMouseButtonDown(int button) { return s_mouse.down.Contains("mouse" + button); }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		internal static void SetButton(Buttons b, string name, bool pressed)
		{
			if (pressed && b.held.Add(name)) b.down.Add(name);
			if (!pressed) b.held.Remove(name);
		}
		internal static void EndFrame()
		{
			s_keys.down.Clear();
			s_mouse.down.Clear();
			s_touches = new Touch[0];
			GUI.s_pressed.Clear();
		}
		internal static void Reset()
		{
			s_keys.Clear();
			s_mouse.Clear();
			s_mousePosition = Vector3.zero;
			s_touches = new Touch[0];
			GUI.s_pressed.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		// unknown, as Unity reports it when the device does not tell
		public static float dpi { get { return 0f; } }
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
	}

	public sealed class GUISkin
	{
		public GUIStyle window = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		internal static readonly HashSet<string> s_pressed = new HashSet<string>();
		static readonly GUISkin s_skin = new GUISkin();

		public static GUISkin skin { get { return s_skin; } }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		// true once in the frame after Host.PressGuiButton(text)
		public static bool Button(Rect position, string text, GUIStyle style) { return s_pressed.Remove(text); }
	}

	public static class GUILayout
	{
		public static void Label(string text, GUIStyle style) { }
	}
}
