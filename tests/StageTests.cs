/*
 * Each test resets the engine and calls PlayStage, which prepares the managers and loads a scene
 * that BuildStage assembles from path tables and a fixed order list. The tests then step frames
 * through Host, and act by sending messages, setting keys or touches, and tapping buttons. They
 * check the scene Host is asked to load next, the score and save file, the pause and quit state,
 * and the QTE's outcome. The other test classes supply the player set-up, the skeleton maker and
 * the tap helper.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// A "Stage0101"-like scene: StageSceneController and Game2DController on "GameSystem" with the HUD
	// objects they and their UI helpers look up, "Player", one enemy group of two skeletons and scripted
	// orders, the first QTE and the sword; loaded by name and run over frames as the game plays it.
	public class StageTests
	{
		/// <summary>
		/// Path prefixes of the time-over, quit and help windows, shared by the tables below and by
		/// the taps in the tests.
		/// </summary>
		const string TIME_OVER = "TimeOver_Anchor/Window/";
		const string QUIT = "ClaseWindow/ClaseWindow_Anchor/ClaseWindow_Panel/";
		const string HELP = "_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/";

		// the stage's HUD and objects: path, then the components the code reads there
		static readonly object[][] s_objects =
		{
			new object[] { "textStart_Anchor/textStart_Panel_start/Sprite (text_START)", typeof(UISprite) },
			new object[] { "textStart_Anchor/textStart_Panel_start/Sprite (text_START_ef)", typeof(UISprite) },
			new object[] { "textStart_Anchor/Panel/Sprite (Screen)", typeof(UISprite) },
			new object[] { "textReload_Panel", typeof(TweenColor) },
			new object[] { "textWeapon_Panel", typeof(TweenColor) },
			new object[] { "TimeOver_Anchor/Black/Sprite (WhiteChip)", typeof(UISprite) },
			new object[] { "Damage_Panel/Sprite (Damage)", typeof(UISprite) },
			new object[] { "gameBom_Panel/Sprite (Bom)", typeof(UISprite) },
			new object[] { "HelpCutIn_Panel/Label_MsgText", typeof(UILabel) },
			new object[] { "SwordHitEf_Panel/Sprite (SwordHitEf)", typeof(UISprite) },
			new object[] { "Pause/Pause_Anchor/Pause_Panel/Btn_Play", typeof(BoxCollider), typeof(UIButtonMessage) },
			new object[] { "Pause/Pause_Anchor/Play_Panel/Btn_Pause", typeof(BoxCollider), typeof(UIButtonMessage) },
			new object[] { "Pause/Pause_Anchor/Pause_Panel/Pause_BG/Back", typeof(UISprite) },
			new object[] { "2D_Camera", typeof(Camera) },
			new object[] { "Time_Bar/Sprite (Time_Bar)", typeof(UISprite) },
			new object[] { "Time_Bar_Damage/Sprite (Time_Bar)", typeof(UISprite) },
			new object[] { TIME_OVER + "Btn_Yes", typeof(BoxCollider), typeof(UIButtonMessage) },
			new object[] { TIME_OVER + "Btn_No", typeof(BoxCollider), typeof(UIButtonMessage) },
			new object[] { TIME_OVER + "Btn_OK", typeof(BoxCollider), typeof(UIButtonMessage) },
			new object[] { TIME_OVER + "Label_MsgText", typeof(UILabel) },
			new object[] { TIME_OVER + "ItemHave/Label_haveNum", typeof(UILabel) },
			new object[] { TIME_OVER + "Maney/Label_haveNum", typeof(UILabel) },
			new object[] { TIME_OVER + "Maney/Label_priceNum", typeof(UILabel) },
			new object[] { "Gun_Anchor/GunIcon/Gun_Frame/Gun_ef", typeof(UISprite) },
			new object[] { "Gun_Anchor/GunIcon/Gun1_Icon/Icon", typeof(UISprite) },
			new object[] { "Gun_Anchor/GunIcon/Gun2_Icon/Icon", typeof(UISprite) },
			new object[] { "Gun_Anchor/GunIcon/Gun1_status/status", typeof(UISprite) },
			new object[] { "Gun_Anchor/GunIcon/Gun2_status/status", typeof(UISprite) },
			new object[] { "GunLife/GunLife_bar/Bar", typeof(UISprite) },
			new object[] { "Reload_Anchor/Reload (nokori)/Reload_ef", typeof(UISprite) },
			new object[] { "Reload_Anchor/Reload_parts", typeof(UIPanel) },
			new object[] { "Reload_Anchor/Bullet/Bullet_ef", typeof(UISprite) },
			new object[] { "Reload_Anchor/Bullet/BulletNum_Mugen", typeof(UISprite) },
			new object[] { "Reload_Anchor/atari", typeof(SphereCollider), typeof(UIButtonMessage) },
			new object[] { "Reload_Anchor/atari2", typeof(BoxCollider), typeof(UIButtonMessage) },
			new object[] { "BomIcon_Anchor/Bom/Icon_Bom", typeof(UISprite) },
			new object[] { "BomIcon_Anchor/Bom/Icon_Bom_Num", typeof(UISprite) },
			new object[] { "BomIcon_Anchor/Bom/Icon_Bom_Kakeru", typeof(UISprite) },
			new object[] { "BomIcon_Anchor/Help/Icon_Help", typeof(UISprite) },
			new object[] { HELP + "SubWindow_Back", typeof(UISlicedSprite) },
			new object[] { HELP + "window/Label_Text1", typeof(UILabel) },
			new object[] { "GunTarget/GunTarget_Panel/Sprite (target)", typeof(UISprite) },
			new object[] { "GunTarget/GunTarget_Panel/target_ef", typeof(UISprite) },
			new object[] { "Effect/Effect_GunHit_Snow" },
			new object[] { "Effect/Effect_SwordHit", typeof(ParticleSystem) },
			new object[] { "Effect/Effect_SwordHit2", typeof(ParticleSystem) },
			new object[] { "line_Panel", typeof(UIPanel) },
			new object[] { "line_Panel/Sprite (QTE_line)", typeof(UISprite) },
			new object[] { QUIT + "SubWindow_Back", typeof(UISprite) },
			new object[] { QUIT + "window/Btn_Yes", typeof(BoxCollider), typeof(UIButtonMessage) },
			new object[] { QUIT + "window/Btn_No", typeof(BoxCollider), typeof(UIButtonMessage) },
		};

		// the panels with an animation (SignText texts, time-over windows, HUD panels)
		static readonly string[] s_panels =
		{
			"textStart_Anchor/textStart_Panel_start", "textClear_Anchor/Panel", "textReload_Anchor/Panel",
			"textStart2_Anchor/Panel", "textWeapon_Anchor/Panel", "TimeOver_Anchor/Text", "TimeOver_Anchor/Black",
			"TimeOver_Anchor/Window", TIME_OVER + "ItemHave", TIME_OVER + "Maney", "Gun_Anchor/GunIcon", "GunLife",
			"Reload_Anchor/Reload (nokori)", "Reload_Anchor/Bullet", "BomIcon_Anchor/Bom", "BomIcon_Anchor/Help",
			"Pause/Pause_Anchor/Pause_Panel", "Pause/Pause_Anchor/Play_Panel", "Pause/Pause_Anchor/Pause_Panel/Pause_BG",
			HELP + "window", QUIT + "window", "GunTarget/GunTarget_Panel", "Damage_Panel", "gameBom_Panel", "HelpCutIn_Panel", "SwordHitEf_Panel",
		};

		/// <summary>
		/// The HUD table comes first, then the animated panels, the digit sprites, the controllers
		/// and QTE objects, the player and the enemy group. GameSystem comes last, with its order
		/// list.
		/// </summary>
		static void BuildStage()
		{
			foreach (object[] o in s_objects)
			{
				// Entry 0 is the path and each later entry a component type. An entry that holds
				// only a path, such as Effect_GunHit_Snow, gets no component.
				GameObject go = Make((string)o[0]);
				for (int i = 1; i < o.Length; i++) go.AddComponent((Type)o[i]);
			}
			// Every panel gets a UIPanel and an Animation. Some of these paths are already parents
			// of objects made from the table above.
			foreach (string p in s_panels) Make(p, typeof(UIPanel), typeof(Animation));
			foreach (string s in new[] { "textStart", "textClear", "textReload", "textStart2", "textWeapon" })
				Make(s + "_Anchor", typeof(SignText));
			// D2 pads to two digits, so the names run Score_01 to Score_10. The Hihou sprites
			// below run Hihou_01 to Hihou_06 the same way.
			for (int i = 1; i <= 10; i++) Make("ScoreNum/Score_" + i.ToString("D2"), typeof(UISprite));
			foreach (string s in new[] { "Time_s1", "Time_s2", "Time_m1", "Time_m2" }) Make("Time/" + s, typeof(UISprite));
			for (int i = 1; i <= 3; i++)
			{
				Make("Reload_Anchor/Reload (nokori)/ReloadNokoriNum_" + i, typeof(UISprite));
				Make("Reload_Anchor/Reload (nokori)/ReloadNokoriNum_" + i + "ef", typeof(UISprite));
				Make("Reload_Anchor/Reload (nokori)/ReloadTotalNum_" + i, typeof(UISprite));
				Make("Reload_Anchor/Bullet/BulletNum_s" + i, typeof(UISprite));
			}
			for (int i = 1; i <= 6; i++) Make("Hihou_Panel/Hihou_" + i.ToString("D2"), typeof(UISprite));
			foreach (string b in new[] { "Btn_Yes", "Btn_No", "Btn_Ok" })
			{
				Make(HELP + "window/" + b, typeof(BoxCollider));
				Make(HELP + "window/" + b + "/Background", typeof(UISprite));
			}
			// The gun icon, the bomb and the help icon are tap targets, each with a sphere
			// collider and a UIButtonMessage.
			Make("Gun_Anchor/GunIcon", typeof(SphereCollider), typeof(UIButtonMessage));
			Make("BomIcon_Anchor/Bom", typeof(SphereCollider), typeof(UIButtonMessage));
			Make("BomIcon_Anchor/Help", typeof(SphereCollider), typeof(UIButtonMessage));
			Make("_SubWindow_Big", typeof(HelpSubWindow));
			Make("GunTarget", typeof(GunTargetController));
			GameObject cam = Make("Main Camera", typeof(Camera));
			// With this tag, Camera.main returns this camera.
			cam.tag = "MainCamera";
			Make("GunController", typeof(GunController)).GetComponent<GunController>().m_effect_handgun = new GunController.EffectTypeData();
			Make("Bomb", typeof(BombController));
			Make("SlicerQTE_Panel/Btn", typeof(BoxCollider));
			Make("SlicerQTE_Panel/Btn/SlideBtn", typeof(UISprite));
			Make("SlicerQTE_Panel/Btn/SlideBtn_ov", typeof(UISprite));
			// the QTE that QteController takes first (marks to tap or join) and its marks; the sword controller with the
			// sword that its success strikes with (Sword00 takes the "Effect_SwordHit" cut and "Effect_SwordHit2" thrust)
			for (int i = 1; i <= QteFTTargetMark.s_qteMarkNum; i++)
			{
				// Marks are numbered from 1, one panel per mark up to s_qteMarkNum, each with a
				// button, a number sprite and a colour tween.
				string mark = "mark" + i + "_Panel/";
				Make(mark + "base_btn", typeof(BoxCollider), typeof(UIImageButton));
				Make(mark + "base_btn/Background", typeof(UISprite));
				Make(mark + "Sprite (QTE_num" + i + ")", typeof(UISprite));
				Make(mark + "Sprite (QTEmark_ef)", typeof(TweenColor));
			}
			// All of the QTE components share the one Qte object that the QTE test finds by name.
			GameObject qte = Make("Qte", typeof(QteFTLeftTime), typeof(QteFTInputCheck), typeof(QteFTInputLine), typeof(QteFTInputTouch),
				typeof(QteFTInputResult), typeof(QteFTSuccess), typeof(QteFTFailure), typeof(QteFTData), typeof(QteFTTargetMark),
				typeof(QteFTTargetLine), typeof(QteFT), typeof(QteSCLeftTime), typeof(QteSCTargetMark), typeof(QteSC), typeof(QteController));
			qte.GetComponent<QteFTData>().m_textFile = null;		// unset: the stage's QTE table loads from Resources
			Make("Sword", typeof(SwordController), typeof(Sword00));

			// the player: its camera rail is one clip
			GameObject player = Make("Player", typeof(Animation), typeof(Player), typeof(PlayerEquip), typeof(PlayerController), typeof(CameraController));
			// One clip named rail is added to the player's Animation under the same name.
			AnimationClip rail = new AnimationClip();
			rail.name = "rail";
			player.animation.AddClip(rail, "rail");

			// The group is named L1GpA, and the orders below refer to it as GpA. Both skeletons
			// are made the same way, by the GameplayTests helper.
			GameObject group = Make("Enemy/L1GpA", typeof(EnemyGroup));
			GameplayTests.Skeleton(group, "Ske0", global::Skeleton.eColor.DEFAULT, 0f);
			GameplayTests.Skeleton(group, "Ske1", global::Skeleton.eColor.DEFAULT, 0f);

			GameObject system = Make("GameSystem", typeof(UITimeOver), typeof(UIGameScore), typeof(UIGameTime), typeof(UIGameGun),
				typeof(UIArtifact), typeof(UIQuit), typeof(Game2DController));
			// The controller goes on after the UI components of GameSystem, and its order list
			// replaces whatever it held.
			StageSceneController stage = system.AddComponent<StageSceneController>();
			// the scene's orders: stop the rail, bring the group out, go on when it is down, then clear
			stage.m_order = new[] {
				Order(StageSceneController.eOrder.CAM_PAUSE, ""), Order(StageSceneController.eOrder.ENE_GP_ACT, "GpA"),
				Order(StageSceneController.eOrder.CAM_PLAY_NO_ENEMY, ""), Order(StageSceneController.eOrder.AREA_CLEAR, "") };
		}

		static StageSceneController.cOrder Order(StageSceneController.eOrder i_order, string i_group)
		{
			// Passing true lets Activator use a parameterless constructor that is not public.
			StageSceneController.cOrder o = (StageSceneController.cOrder)Activator.CreateInstance(typeof(StageSceneController.cOrder), true);
			o.order = i_order;
			o.m_eg_name = i_group;
			return o;
		}

		// a player past the tutorial entering Stage0101 level 1, as StageInitialize leaves the managers
		internal static void PlayStage()
		{
			// The returning player is prepared first, then area, stage and level are set to 0,
			// with no tutorial or raid boss to follow.
			MainMenuTests.ReturningPlayer(false);
			ScoreManager score = ScoreManager.GetInstance();
			score.AreaNum = 0;
			score.StageNum = 0;
			score.StageLevel = 0;
			score.NextTutorial = false;
			score.NextRaidBoss = false;
			TimeManager.GetInstance().TimeInit();		// a full play time
			Host.RegisterScene("Stage0101", BuildStage);
			Application.LoadLevel("Stage0101");
			// Two steps after the load request, before the test takes over the frames.
			Host.Step();
			Host.Step();
		}

		[Fact]
		public void KillingTheEnemiesClearsTheStageSavesTheScoreAndGoesToAfterStage()
		{
			TestSupport.ResetEngine();
			PlayStage();
			// GetComponentsInChildren with true also returns inactive children, so both skeletons
			// are found even before they appear.
			EnemyController[] enemies = GameObject.Find("Enemy").GetComponentsInChildren<EnemyController>(true);
			Assert.True(TestSupport.RunFrames(() => enemies[0].IsVisible && enemies[1].IsVisible, 100), "the enemies did not appear");
			// Thirty frames pass with the group still standing, and the stage must not have asked
			// for another scene in that time.
			for (int i = 0; i < 30; i++) Host.Step();
			Assert.Equal("Stage0101", Host.SceneRequested);				// the orders wait for the group
			// 1000 damage is sent to each skeleton directly.
			foreach (EnemyController e in enemies) e.gameObject.SendMessage("Damage", 1000);	// as GunController hits them
			Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "AfterStage", 500), "the stage never ended");
			// The save file is checked only after the saving has finished.
			Assert.True(TestSupport.RunFrames(() => !SaveDataManager.GetInstance().IsSavingScore(), 1000), "the score was not saved");
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, UserDataManager.GetInstance().UserID, "pirates_scr.dat")));
			ScoreManager score = ScoreManager.GetInstance();
			Assert.True(score.ClearFlag);
			Assert.Equal(200, score.TotalScore);			// L1SKSWDF: 100 each
			// TotalScore is reset to 0 first, so the 200 after LoadScore can only have come from
			// the saved file.
			score.TotalScore = 0;
			SaveDataManager.GetInstance().LoadScore();		// as Title reads a result never sent
			Assert.Equal(200, score.TotalScore);
		}

		[Fact]
		public void TimeOverOpensTheContinueWindowAndNoEndsTheStageUncleared()
		{
			TestSupport.ResetEngine();
			PlayStage();
			// Both are set after PlayStage, so the time-over window finds neither a sandglass nor
			// money.
			UserDataManager.GetInstance().Sandglass = 0;
			UserDataManager.GetInstance().RealMoney = 0;
			for (int i = 0; i < 10; i++) Host.Step();
			// Only 0.1 of play time is left, so time over follows within a few frames.
			TimeManager.GetInstance().SetTime(0.1f);		// the play time runs out
			MainMenuTests.Tap(TIME_OVER + "Btn_No");		// no sandglass and no money: the window offers to buy one
			Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "AfterStage", 500), "the stage did not end");
			Assert.False(ScoreManager.GetInstance().ClearFlag);
			Assert.True(TestSupport.RunFrames(() => !SaveDataManager.GetInstance().IsSavingScore(), 1000), "the score was not saved");
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, UserDataManager.GetInstance().UserID, "pirates_scr.dat")));
		}

		[Fact]
		public void EscapePausesTheStageWithTheQuitWindowNoResumesAndYesQuits()
		{
			TestSupport.ResetEngine();
			PlayStage();
			for (int i = 0; i < 10; i++) Host.Step();
			// The key is pressed and released on separate frames, so the press and its release
			// each take one step.
			Host.SetKey(KeyCode.Escape, true);
			Host.Step();
			Host.SetKey(KeyCode.Escape, false);
			Host.Step();
			Assert.True(QuitSaveBehaviour.GetInstance().DispWindow);
			// While the window is up, the engine's time scale is 0 and the game time does not
			// count.
			Assert.Equal(0f, Time.timeScale);			// the stage paused behind the window
			Assert.False(TimeManager.GetInstance().IsCountGameTime());

			MainMenuTests.Tap(QUIT + "window/Btn_No");
			// After No, the time scale must be back to 1 within 10 frames, with the game time
			// counting again and no quit requested.
			Assert.True(TestSupport.RunFrames(() => Time.timeScale == 1f, 10), "the stage did not resume");
			Assert.True(TimeManager.GetInstance().IsCountGameTime());
			Assert.False(Host.QuitRequested);

			// The second press opens the window again, and Yes asks Host to quit.
			Host.SetKey(KeyCode.Escape, true);
			Host.Step();
			Host.SetKey(KeyCode.Escape, false);
			MainMenuTests.Tap(QUIT + "window/Btn_Yes");
			Assert.True(Host.QuitRequested);
		}

		// a skeleton that reaches the player starts the stage's first QTE; the player's finger takes its marks in
		// turn, and the success strikes with the sword (its effect set off the sword controller) and downs the
		// skeleton, with no exception logged by the frame loop on the way
		[Fact]
		public void ASkeletonReachingThePlayerStartsAQteWhoseSuccessStrikesWithTheSword()
		{
			TestSupport.ResetEngine();
			// The whole play runs inside Logged, so any exception written to the log during the
			// frames ends up in the string checked at the end.
			string log = TestSupport.Logged(() =>
			{
				PlayStage();
				EnemyController ske = GameObject.Find("Enemy").GetComponentsInChildren<EnemyController>(true)[0];
				Assert.True(TestSupport.RunFrames(() => ske.IsVisible, 100), "the enemy did not appear");
				for (int i = 0; i < 30; i++) Host.Step();
				// The skeleton's collider is sent to the player's OnTriggerEnter by hand.
				GameObject.Find("Player").SendMessage("OnTriggerEnter", ske.GetComponent<Collider>());	// as the physics does on contact
				GameObject qte = GameObject.Find("Qte");
				Assert.True(TestSupport.RunFrames(() => qte.GetComponent<QteFT>().QteState == QteDefine.State.RUN, 10), "no QTE started");
				QteFTData.TargetMarkData[] marks = qte.GetComponent<QteFTData>().actionData.target;
				for (int i = 0; i < marks.Length; i++)
				{
					// from the marks' 854-wide 2D space to screen pixels
					Vector2 at = new Vector2(marks[i].pos.x, marks[i].pos.y) * (Screen.width / 854f) + new Vector2(Screen.width, Screen.height) * 0.5f;
					// The first mark begins the touch and each later mark moves it, so the finger
					// goes over the marks as one stroke, one frame per mark.
					Host.SetTouches(new Touch { position = at, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
					Host.Step();
				}
				// The QTE counts as a success when the skeleton's HP reaches 0 within 100 frames.
				Assert.True(TestSupport.RunFrames(() => ske.GetEnemy().HP == 0, 100), "the QTE did not succeed");
				Transform sword = GameObject.Find("Sword").transform;
				float cut = Vector3.Distance(GameObject.Find("Effect_SwordHit").transform.position, sword.position);
				float thrust = Vector3.Distance(GameObject.Find("Effect_SwordHit2").transform.position, sword.position);
				// The farther of the two effects from the sword must lie 0.2 away from it, checked
				// to 3 decimal places.
				Assert.Equal(0.2f, Math.Max(cut, thrust), 3);		// a cut for a line, a thrust for a tap
			});
			Assert.DoesNotContain("Exception:", log);
		}
	}
}
