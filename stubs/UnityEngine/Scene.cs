// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// the engine's inside - the objects of the scene, life-cycle messages by reflection, activation, destroy, clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		internal static bool s_inEndOfFrame;
		static bool s_building;

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static List<GameObject> Objects() { return new List<GameObject>(s_objects); }

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> l = new List<GameObject>();
			AddSubtree(root.transform, l);
			return l;
		}
		static void AddSubtree(Transform t, List<GameObject> l)
		{
			l.Add(t.gameObject);
			foreach (Transform c in t.m_children) AddSubtree(c, l);
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects)
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour) l.Add((MonoBehaviour)c);
			return l;
		}

		// --- messages by reflection ---
		internal static MethodInfo FindMethod(Type type, string name, bool hasValue)
		{
			(Type, string, bool) key = (type, name, hasValue);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				MethodInfo other = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (hasValue ? 1 : 0)) { found = m; break; }
					if (n <= 1) other = m;
				}
				if (found == null) found = other;
			}
			s_methods[key] = found;
			return found;
		}

		internal static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static void Call(MonoBehaviour target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, false);
			if (m == null) return;
			IEnumerator routine = Invoke(target, m, null) as IEnumerator;
			if (routine != null && Object.Alive(target)) target.StartCoroutine(routine, null);
		}

		internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool found = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (!Object.Alive(mb)) continue;
					MethodInfo m = FindMethod(mb.GetType(), name, hasValue);
					if (m == null) continue;
					found = true;
					IEnumerator routine = Invoke(mb, m, value) as IEnumerator;
					if (routine != null) mb.StartCoroutine(routine, null);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return found;
		}

		// --- components and activation ---
		internal static Type FindType(string name)
		{
			Type found;
			if (s_types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
			}
			s_types[name] = found;
			return found;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: not a component type: " + type);
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new Type[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && go.GetComponent(need) == null) AddComponent(go, need);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.m_asset && go.activeInHierarchy && !s_building) Awaken(mb);
			return c;
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			if (Object.Alive(mb) && mb.m_enabled && !mb.m_onEnabled && mb.gameObject.activeInHierarchy)
			{
				mb.m_onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb.m_onEnabled)
			{
				mb.m_onEnabled = false;
				Call(mb, "OnDisable");
			}
		}

		// runs a change of the hierarchy or of active flags and sends the messages of objects that became (in)active
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> sub = Subtree(root);
			bool[] before = new bool[sub.Count];
			for (int i = 0; i < sub.Count; i++) before[i] = sub[i].activeInHierarchy;
			change();
			for (int i = 0; i < sub.Count; i++)
			{
				GameObject g = sub[i];
				bool now = g.activeInHierarchy;
				if (now == before[i] || g.m_asset || !Object.Alive(g)) continue;
				foreach (Component c in g.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (!Object.Alive(mb)) continue;
					if (now) { if (!s_building) Awaken(mb); }
					else
					{
						Disable(mb);
						StopCoroutines(mb, co => true);
					}
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.m_owner == (object)owner && which(c)) c.m_done = true;
		}

		// --- destroy ---
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			// Destroying a Transform here destroys its whole GameObject and subtree. Unity refuses
			// to destroy a Transform component and logs an error instead.
			if (comp is Transform) go = comp.gameObject;
			if (go != null)
			{
				List<GameObject> sub = Subtree(go);
				List<Component> comps = new List<Component>();
				foreach (GameObject g in sub) comps.AddRange(g.m_components);
				foreach (Component c in comps) if (c is MonoBehaviour) Disable((MonoBehaviour)c);
				foreach (Component c in comps) DestroyComponent(c);
				foreach (GameObject g in sub)
				{
					g.m_destroyed = true;
					s_objects.Remove(g);
				}
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				return;
			}
			if (comp != null)
			{
				if (comp is MonoBehaviour) Disable((MonoBehaviour)comp);
				DestroyComponent(comp);
				comp.gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, co => true);
				s_invokes.RemoveAll(i => i.m_owner == (object)mb);
			}
			c.m_destroyed = true;
		}

		// --- clone (Instantiate) ---
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original.ShallowCopy();
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src.transform, map, true).gameObject;
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			ChangeActive(copy, () => copy.m_activeSelf = src.m_activeSelf);
			return map[original];
		}

		static Transform CopyTree(Transform src, Dictionary<object, Object> map, bool root)
		{
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = !root && src.gameObject.m_activeSelf;
			go.tag = src.gameObject.tag;
			go.layer = src.gameObject.layer;
			Transform t = go.transform;
			t.localPosition = src.localPosition;
			t.localRotation = src.localRotation;
			t.localScale = src.localScale;
			map[src.gameObject] = go;
			map[src] = t;
			foreach (Component c in src.gameObject.m_components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				go.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.m_children)
			{
				Transform ct = CopyTree(child, map, false);
				ct.m_parent = t;
				t.m_children.Add(ct);
			}
			return t;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool standIn = t.Assembly.GetName().Name != "Assembly-CSharp";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !standIn) continue;
					if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object v, Dictionary<object, Object> map)
		{
			Object mapped;
			if (v is Object && map.TryGetValue(v, out mapped)) return mapped;
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in l) n.Add(Remap(o, map));
				return n;
			}
			// Any other reference, such as an instance of a plain [Serializable] class, is shared
			// by the original and the clone here. Unity's Instantiate gives the clone its own copy
			// of such a serialized field.
			return v;
		}

		// a scene is built as Unity loads one: every object and field is in place before the first Awake,
		// then Awake and OnEnable run object by object in creation order
		internal static void Build(Action build)
		{
			s_building = true;
			try { build(); }
			finally { s_building = false; }
			foreach (GameObject go in Objects())
			{
				if (!Object.Alive(go) || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (Object.Alive(mb) && !mb.m_awoken && go.activeInHierarchy) Awaken(mb);
				}
			}
		}

		internal static void SendToAll(string name)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (Object.Alive(mb) && mb.m_awoken && mb.gameObject.activeInHierarchy) Call(mb, name);
		}

		// --- the frame ---
		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!Object.Alive(mb) || !mb.m_awoken || mb.m_started || !mb.m_enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.m_started = true;
				Call(mb, "Start");
			}
		}

		internal static void RunMessage(string name)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (Object.Alive(mb) && mb.m_started && mb.m_enabled && mb.gameObject.activeInHierarchy) Call(mb, name);
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(i) || Time.s_time < i.m_time) continue;
				if (i.m_rate >= 0f) i.m_time += Math.Max(i.m_rate, Time.deltaTime);
				else s_invokes.Remove(i);
				if (!Object.Alive(i.m_owner)) { s_invokes.Remove(i); continue; }
				MethodInfo m = FindMethod(i.m_owner.GetType(), i.m_method, false);
				if (m != null) Invoke(i.m_owner, m, null);
				else Debug.LogError("Trying to Invoke method: " + i.m_owner.GetType().Name + "." + i.m_method + " couldn't be called.");
			}
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			s_inEndOfFrame = endOfFrame;
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (!Object.Alive(c.m_owner) || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; continue; }
				if (c.Ready(endOfFrame)) c.Run();
			}
			s_coroutines.RemoveAll(c => c.m_done);
			s_inEndOfFrame = false;
		}

		internal static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in s_destroys.ToArray())
			{
				if (d.Value > Time.s_time) continue;
				s_destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyScene(bool all)
		{
			foreach (GameObject go in Objects())
				if (Object.Alive(go) && go.transform.m_parent == null && (all || !go.m_keep)) DestroyNow(go);
		}

		internal static void Clear()
		{
			DestroyScene(true);
			s_objects.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			s_inEndOfFrame = false;
			s_building = false;
		}
	}
}
