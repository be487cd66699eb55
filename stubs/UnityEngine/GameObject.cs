// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// GameObject - name, active flag, tag, layer, components, lookups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;
		internal bool m_asset;
		readonly Transform m_transform;

		/// <summary>
		/// This stub accepts any string as a tag, and CompareTag compares it as plain text. Unity
		/// throws when the tag setter is given a tag not defined in the project, and CompareTag
		/// reports an error for such a tag.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) Scene.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			Scene.ChangeActive(this, () => m_activeSelf = value);
		}
		public void SetActiveRecursively(bool state)
		{
			Scene.ChangeActive(this, () => { foreach (GameObject g in Scene.Subtree(this)) g.m_activeSelf = state; });
		}
		public bool CompareTag(string tag) { return this.tag == tag; }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Component AddComponent(Type componentType) { return Scene.AddComponent(this, componentType); }
		public Component AddComponent(string className) { return Scene.AddComponent(this, Scene.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)Scene.AddComponent(this, typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		// by class name, then as GetComponent(Type): a subclass's component answers too
		public Component GetComponent(string type)
		{
			Type t = Scene.FindType(type);
			return t != null ? GetComponent(t) : null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, false)); }
		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = Collect(type, true, false);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive)); }

		List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			if (!children)
			{
				foreach (Component c in m_components)
					if (type.IsInstanceOfType(c)) found.Add(c);
				return found;
			}
			foreach (GameObject g in Scene.Subtree(this))
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}
		static T[] Cast<T>(List<Component> l)
		{
			T[] a = new T[l.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
			return a;
		}

		public void SendMessage(string methodName) { Scene.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Scene.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Scene.SendMessage(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Scene.SendMessage(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { BroadcastMessage(methodName, parameter, true, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, false, options); }
		void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in Scene.Subtree(this))
				any |= Scene.SendMessage(g, methodName, value, hasValue, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			string rest = string.Join("/", path, 1, path.Length - 1);
			foreach (GameObject g in Scene.Objects())
			{
				if (g.name != path[0] || !g.activeInHierarchy) continue;
				if (name.StartsWith("/") && g.transform.m_parent != null) continue;
				if (path.Length == 1) return g;
				Transform t = g.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// In this stub a tag that is not defined gives an empty array, and FindWithTag gives null.
		/// Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Scene.Objects())
				if (g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}
	}
}
