// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// Time (a fixed step a frame), Debug (standard output) and the script attributes.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		internal static double s_time;
		internal static double s_realTime;
		static float s_timeScale = 1f;

		/// <summary>
		/// In this stub every frame counts exactly one thirtieth of a second times timeScale,
		/// however much time really passes. Unity measures the real duration of each frame.
		/// </summary>
		public static float deltaTime { get { return Step * s_timeScale; } }
		public static float time { get { return (float)s_time; } }
		/// <summary>
		/// In this stub this also advances by a fixed thirtieth of a second each frame, unscaled.
		/// Unity reads a real clock instead.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_realTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }

		internal static void Advance()
		{
			frameCount++;
			s_time += deltaTime;
			s_realTime += Step;
		}
		internal static void Reset()
		{
			frameCount = 0;
			s_time = s_realTime = 0.0;
			s_timeScale = 1f;
		}
	}

	public static class Debug
	{
		// a release build unless UNITY_DEBUG_BUILD is 1
		public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD") == "1"; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	// no profiler here: the heap size is the managed heap's
	public static class Profiler
	{
		public static bool enabled;
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}
}
