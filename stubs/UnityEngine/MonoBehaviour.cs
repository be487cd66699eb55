// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// MonoBehaviour, coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_onEnabled;
		internal bool m_started;

		public bool useGUILayout = true;

		internal override void EnabledChanged()
		{
			if (!Alive(this) || m_gameObject == null || m_gameObject.m_asset) return;
			if (m_enabled && m_awoken && !m_onEnabled && m_gameObject.activeInHierarchy)
			{
				m_onEnabled = true;
				Scene.Call(this, "OnEnable");
			}
			else if (!m_enabled && m_onEnabled)
			{
				m_onEnabled = false;
				Scene.Call(this, "OnDisable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Scene.FindMethod(GetType(), methodName, hasValue);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine(Scene.Invoke(this, m, value) as IEnumerator, methodName);
		}
		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine(this, routine, methodName);
			if (m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				c.m_done = true;
				return c;
			}
			Scene.s_coroutines.Add(c);
			c.Run();
			return c;
		}
		public void StopCoroutine(string methodName) { Scene.StopCoroutines(this, c => c.m_method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Scene.StopCoroutines(this, c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { Scene.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Scene.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Scene.s_invokes.Add(new Invocation(this, methodName, time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scene.s_invokes.Add(new Invocation(this, methodName, time, repeatRate)); }
		public void CancelInvoke() { Scene.s_invokes.RemoveAll(i => i.m_owner == (object)this); }
		public void CancelInvoke(string methodName) { Scene.s_invokes.RemoveAll(i => i.m_owner == (object)this && i.m_method == methodName); }
		public bool IsInvoking() { return Scene.s_invokes.Exists(i => i.m_owner == (object)this); }
		public bool IsInvoking(string methodName) { return Scene.s_invokes.Exists(i => i.m_owner == (object)this && i.m_method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	internal sealed class Invocation
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly string m_method;
		internal double m_time;
		internal readonly float m_rate;

		internal Invocation(MonoBehaviour owner, string method, float delay, float rate)
		{
			m_owner = owner;
			m_method = method;
			m_time = Time.s_time + delay;
			m_rate = rate;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is 0 until Host.LoadNow marks the operation done and 1 afterwards, with nothing
		/// in between, whereas Unity reports intermediate values while a load is running.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		object m_wait;
		double m_until;
		int m_frame;
		bool m_yieldedAtEnd;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			m_owner = owner;
			m_routine = routine;
			m_method = method;
			m_stack.Push(routine);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_wait is WaitForEndOfFrame) return endOfFrame && (m_frame < Time.frameCount || !m_yieldedAtEnd);
			if (endOfFrame) return false;
			if (m_wait is WaitForSeconds) return m_frame < Time.frameCount && Time.s_time >= m_until;
			if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
			if (m_wait is WWW) return ((WWW)m_wait).isDone;
			if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
			return m_frame < Time.frameCount;
		}

		internal void Run()
		{
			while (!m_done)
			{
				if (m_stack.Count == 0) { m_done = true; return; }
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); m_done = true; return; }
				if (!more) { m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { m_stack.Push((IEnumerator)y); continue; }
				m_wait = y;
				m_frame = Time.frameCount;
				m_yieldedAtEnd = Scene.s_inEndOfFrame;
				if (y is WaitForSeconds) m_until = Time.s_time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}
	}
}
