// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// Host - the part of the engine that a host program (Player, tests) drives: scenes, the frame loop, input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		internal static readonly List<string> s_sceneNames = new List<string>();
		static string s_pendingLevel;
		static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();
		static bool s_quitSent;

		// set by Application.Quit
		public static bool QuitRequested { get; internal set; }
		// the level name that Application.LoadLevel/LoadLevelAsync last asked for (null: none yet)
		public static string SceneRequested { get; private set; }

		// build creates the scene's objects when Application.LoadLevel asks for name; as in a Unity scene load,
		// Awake/OnEnable of the components it adds run after it returns (fields set by the builder are seen)
		public static void RegisterScene(string name, Action build)
		{
			if (!s_sceneNames.Contains(name)) s_sceneNames.Add(name);
			s_builders[name] = build;
		}

		// one frame: Start of new behaviours, Update, Invokes, coroutines, LateUpdate, OnGUI,
		// end-of-frame coroutines, destroys, then a pending level load (and OnApplicationQuit once quit is asked)
		public static void Step()
		{
			Time.Advance();
			Scene.RunStarts();
			Scene.RunMessage("Update");
			Scene.RunInvokes();
			Scene.RunCoroutines(false);
			Scene.RunMessage("LateUpdate");
			Scene.RunMessage("OnGUI");
			Scene.RunCoroutines(true);
			Scene.RunDestroys();
			if (s_pendingLevel != null) LoadNow();
			if (QuitRequested && !s_quitSent)
			{
				s_quitSent = true;
				Scene.SendToAll("OnApplicationQuit");
			}
			Input.EndFrame();
		}

		// destroys every object and forgets scenes, loads, time, quit flag and input
		public static void Reset()
		{
			Scene.Clear();
			s_builders.Clear();
			s_sceneNames.Clear();
			s_pendingLevel = null;
			s_pendingOps.Clear();
			SceneRequested = null;
			QuitRequested = false;
			s_quitSent = false;
			Application.s_loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
		}

		// input the host gives the game; keys and buttons pressed count as "down" for the next frame
		public static void SetMousePosition(Vector3 position) { Input.s_mousePosition = position; }
		public static void SetMouseButton(int button, bool pressed) { Input.SetButton(Input.s_mouse, "mouse" + button, pressed); }
		public static void SetKey(KeyCode key, bool pressed) { Input.SetButton(Input.s_keys, key.ToString(), pressed); }
		// touches for the next frame only
		public static void SetTouches(params Touch[] touches) { Input.s_touches = touches; }
		// the GUI.Button / GUILayout.Button with this text returns true in the next frame
		public static void PressGuiButton(string text) { GUI.s_pressed.Add(text); }

		internal static AsyncOperation RequestLevel(string name)
		{
			SceneRequested = name;
			s_pendingLevel = name;
			AsyncOperation op = new AsyncOperation();
			s_pendingOps.Add(op);
			return op;
		}

		static void LoadNow()
		{
			string name = s_pendingLevel;
			s_pendingLevel = null;
			Scene.DestroyScene(false);
			Application.s_loadedLevelName = name;
			List<AsyncOperation> ops = new List<AsyncOperation>(s_pendingOps);
			s_pendingOps.Clear();
			Action build;
			if (s_builders.TryGetValue(name, out build) && build != null) Scene.Build(build);
			foreach (AsyncOperation op in ops) op.isDone = true;
		}
	}
}
