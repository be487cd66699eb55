using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects, scenes and time in static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Shared set-up: a fresh engine and save folder, the stand-in game server in-process, and a frame runner.
	public static class TestSupport
	{
		// managers that set themselves up once a process, by a static flag
		static readonly Type[] s_once_a_process = { typeof(AchievementDataManager), typeof(UserDataManager) };

		// a new empty persistentDataPath and an engine with no objects, scenes or prefs; the managers
		// above set themselves up again, as in a new process
		public static string ResetEngine()
		{
			foreach (Type type in s_once_a_process)
			{
				type.GetField("m_is_initialize", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			}
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
			Host.Reset();
			return dir;
		}

		// the stand-in server on a free port, with GlobalDefine.ServerAddress pointed at it
		public static GameServer.Server StartServer()
		{
			GameServer.Server server = new GameServer.Server();
			server.Start(0);
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", server.Address);
			return server;
		}

		// runs frames until done() holds; false when max frames pass first
		public static bool RunFrames(Func<bool> done, int max = 3000)
		{
			for (int i = 0; i < max; i++)
			{
				if (done()) return true;
				Host.Step();
				System.Threading.Thread.Sleep(1);
			}
			return done();
		}

		// waits (in real time, while frames run) for an API call to finish
		public static void Wait(Http.WWWConnector api)
		{
			Assert.True(RunFrames(api.isComplete, 5000), "the server call did not finish");
		}

		// runs i_play with the console captured: the frame loop logs a behaviour's exception there and goes on
		public static string Logged(Action i_play)
		{
			TextWriter stdout = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				i_play();
			}
			finally
			{
				Console.SetOut(stdout);
			}
			return log.ToString();
		}
	}
}
