// Player: does Unity's part for the start. It builds the boot scene and "InitialCheck" by the names and
// paths the controllers look up, runs frames against the game server that GAME_SERVER_ADDRESS names,
// answers the login prompt as the player's tap would, and stops when the game asks for "Title".
// Usage: Player guest|member
using System;
using System.Threading;
using UnityEngine;

namespace PlayerStart
{
	public static class Program
	{
		public enum eResult
		{
			TITLE,			// the game asked for "Title"
			FORCED_UPDATE,	// the version window is shown: the flow stays there
			FRAME_LIMIT,	// neither within the frames given
		}

		public const string BOOT_SCENE = "GaiaStart";
		public const string INDUCTION_PANEL = "Induction_Window/Tre_Sub_Anchor/Tre_Sub_Panel";
		public const string VERSION_PANEL = "Version_Window/Tre_Sub_Anchor/Tre_Sub_Panel";
		const string QUIT_PANEL = "ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel";
		const int MAX_FRAMES = 20000;

		public static int Main(string[] args)
		{
			if (args.Length != 1 || (args[0] != "guest" && args[0] != "member"))
			{
				Console.Error.WriteLine("usage: Player guest|member");
				return 2;
			}
			eResult result = Run(args[0] == "member", MAX_FRAMES);
			if (result == eResult.FORCED_UPDATE)
			{
				Console.Error.WriteLine("stopped: the forced-update window is shown (the server's release version is newer than "
					+ GlobalDefine.GetInstance().Version + ")");
				return 1;
			}
			if (result == eResult.FRAME_LIMIT)
			{
				Console.Error.WriteLine("stopped: no \"Title\" after " + MAX_FRAMES + " frames (scene \"" + Application.loadedLevelName + "\")");
				return 1;
			}
			Console.WriteLine("user id: " + UserDataManager.GetInstance().UserID);
			Console.WriteLine("member:  " + GameDataManager.GetInstance().MembershipFlag);
			Console.WriteLine("scene:   " + Host.SceneRequested);
			return 0;
		}

		/// <summary>
		/// Registers the two scenes, loads the boot scene and runs up to i_max_frames frames; on the login
		/// prompt it taps Yes (member) or No (guest).
		/// </summary>
		public static eResult Run(bool i_member, int i_max_frames)
		{
			RegisterScenes();
			Application.LoadLevel(0);
			for (int frame = 0; frame < i_max_frames; frame++)
			{
				string scene = Application.loadedLevelName;
				Host.Step();
				if (Host.SceneRequested == "Title")
				{
					return eResult.TITLE;
				}
				// the windows are read once the scene's Start has run (a frame after its load)
				if (scene == "InitialCheck" && Application.loadedLevelName == "InitialCheck")
				{
					if (Shown(VERSION_PANEL))
					{
						return eResult.FORCED_UPDATE;
					}
					if (Shown(INDUCTION_PANEL))
					{
						Console.WriteLine("Player: taps " + (i_member ? "Yes" : "No") + " on the login prompt");
						GameObject.Find(INDUCTION_PANEL + (i_member ? "/window/Btn_Yes" : "/window/Btn_No")).SendMessage("OnClick");
					}
				}
				Thread.Sleep(1);
			}
			return eResult.FRAME_LIMIT;
		}

		/// <summary>
		/// The boot scene (build index 0) and "InitialCheck".
		/// </summary>
		public static void RegisterScenes()
		{
			Host.RegisterScene(BOOT_SCENE, () => Make(BOOT_SCENE, typeof(GaiaStartContoroller)));
			Host.RegisterScene("InitialCheck", BuildInitialCheck);
		}

		static void BuildInitialCheck()
		{
			// the manager object: DontDestroyOnLoad singletons that the flow reaches through GetInstance()
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(SoundManager),
				typeof(GaiaAchievementAPIManager), typeof(AchievementDataManager), typeof(BillingItemDataManager), typeof(InAppBillingManager));

			// the controller last: its Awake reads the components beside it
			GameObject initial_check = Make("InitialCheck", typeof(InductionWindow), typeof(VersionWindow), typeof(CPlatformLogin),
				typeof(UIConnecting), typeof(UIQuit), typeof(SceneInitialCheckController));

			// login prompt (InductionWindow wires its Yes/No buttons to "InitialCheck" itself)
			Make(INDUCTION_PANEL + "/SubWindow_Back", typeof(UISprite));
			Make(INDUCTION_PANEL + "/window", typeof(UIPanel));
			Make(INDUCTION_PANEL + "/window/Btn_Yes");
			Make(INDUCTION_PANEL + "/window/Btn_No");

			// forced-update window (VersionWindow plays its in/out clips on these two)
			Make(VERSION_PANEL + "/SubWindow_Back", typeof(UISprite), typeof(Animation));
			Make(VERSION_PANEL + "/window", typeof(UIPanel), typeof(Animation));
			UIButtonMessage ok = Make(VERSION_PANEL + "/window/Btn_Ok", typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
			ok.target = initial_check;
			ok.functionName = "ClickButtonVersion";

			// back-key quit dialog (UIQuit points the buttons' messages at "InitialCheck")
			Make(QUIT_PANEL + "/SubWindow_Back", typeof(UISprite));
			Make(QUIT_PANEL + "/window", typeof(UIPanel));
			Make(QUIT_PANEL + "/window/Btn_Yes", typeof(UIButtonMessage));
			Make(QUIT_PANEL + "/window/Btn_No", typeof(UIButtonMessage));
		}

		/// <summary>
		/// The object at i_path ("Root/Child/..."), made with its missing parents, given the components in order.
		/// </summary>
		public static GameObject Make(string i_path, params Type[] i_components)
		{
			Transform parent = null;
			foreach (string name in i_path.Split('/'))
			{
				Transform next = (parent == null) ? FindRoot(name) : parent.Find(name);
				if (next == null)
				{
					next = new GameObject(name).transform;
					next.parent = parent;
				}
				parent = next;
			}
			foreach (Type type in i_components)
			{
				parent.gameObject.AddComponent(type);
			}
			return parent.gameObject;
		}

		static Transform FindRoot(string i_name)
		{
			GameObject go = GameObject.Find("/" + i_name);
			return (go != null) ? go.transform : null;
		}

		/// <summary>
		/// Whether the window under i_panel is shown (its UIPanel enabled).
		/// </summary>
		public static bool Shown(string i_panel)
		{
			return GameObject.Find(i_panel + "/window").GetComponent<UIPanel>().enabled;
		}
	}
}
