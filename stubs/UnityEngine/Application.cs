// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// Application (levels load the scene builders the host registered), PlayerPrefs (a file), Resources (data files;
// missing art is a blank placeholder, and a prefab whose children the code looks up is built from a text file
// under Resources/ naming just those children and their components), TextAsset, AssetBundle, and the Android
// bridge (does nothing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string s_loadedLevelName = "";

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		// from UNITY_PERSISTENT_DATA_PATH, else a folder under the temp folder
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static int loadedLevel { get { return Host.s_sceneNames.IndexOf(s_loadedLevelName); } }

		// the load happens at the end of the current frame
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		public static void LoadLevel(int index) { Host.RequestLevel(LevelName(index)); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Host.RequestLevel(levelName); }
		public static AsyncOperation LoadLevelAsync(int index) { return Host.RequestLevel(LevelName(index)); }
		static string LevelName(int index)
		{
			return index >= 0 && index < Host.s_sceneNames.Count ? Host.s_sceneNames[index] : index.ToString();
		}
		public static void Quit() { Host.QuitRequested = true; }
	}

	// kept as lines "type<TAB>key<TAB>value" (key and value URL-escaped) in a file under persistentDataPath
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
					if (p[0] == "i") s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (p[0] == "f") s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
					else s_values[key] = value;
				}
				return s_values;
			}
		}

		internal static void Forget() { s_values = null; }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in Values)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string value = Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(p.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	// data files are read from the folder UNITY_RESOURCES_PATH (default: Resources beside the program);
	// a file's extension decides its asset type (".anim": an AnimationClip, else a TextAsset);
	// missing art is a blank placeholder
	public static class Resources
	{
		static string Root
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Resources") : path;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			string name = Path.GetFileName(path);
			if (file != null && Path.GetExtension(file) == ".anim" && systemTypeInstance.IsAssignableFrom(typeof(AnimationClip)))
			{
				AnimationClip clip = new AnimationClip();
				clip.name = name;
				return clip;
			}
			if (file != null && Path.GetExtension(file) == ".prefab" && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				return Prefab(file, name);
			}
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				TextAsset t = new TextAsset();
				t.m_bytes = File.ReadAllBytes(file);
				t.name = name;
				return t;
			}
			return Placeholder(systemTypeInstance, name);
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) return f;
			return null;
		}

		// an untyped load of missing art gives a blank prefab: a GameObject outside the scene with a blank animation
		// and a blank particle system (effect prefabs are read for one)
		static Object Placeholder(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true);
				AnimationClip clip = new AnimationClip();
				clip.name = name;
				((Animation)go.AddComponent(typeof(Animation))).clip = clip;
				go.AddComponent(typeof(ParticleSystem));
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				return go.GetComponent(type) ?? go.AddComponent(type);
			}
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// a prefab whose children the code looks up: a text file, a line "child/path: Component Component"
		// for each object ("." is the prefab itself), built on the blank prefab; the art stays blank
		static Object Prefab(string file, string name)
		{
			GameObject root = (GameObject)Placeholder(typeof(GameObject), name);
			foreach (string line in File.ReadAllLines(file))
			{
				int colon = line.IndexOf(':');
				if (line.StartsWith("#") || colon < 0) continue;
				Transform t = root.transform;
				string path = line.Substring(0, colon).Trim();
				foreach (string part in path == "." ? new string[0] : path.Split('/'))
				{
					Transform child = t.Find(part);
					if (child == null)
					{
						child = new GameObject(part, true).transform;
						child.SetParent(t, false);
					}
					t = child;
				}
				foreach (string component in line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries))
				{
					t.gameObject.AddComponent(component);
				}
			}
			return root;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
	}

	public class AssetBundle : Object
	{
		public Object[] LoadAll() { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	// the Android bridge: no Java here, calls do nothing and return defaults
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void SetStatic<T>(string fieldName, T val) { }
		public void CallStatic(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
