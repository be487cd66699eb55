/*
 * Builds boss stage scenes by hand from named GameObjects and components, registers each with Host
 * under a scene name, and loads it with Application.LoadLevel. It then steps frames until the boss
 * has gone through its ordered actions and been damaged until the fight ends. BossFight resets the
 * engine and sets the MainSystem managers and ScoreManager for a boss fight. BuildBossStage
 * creates the HUD, boss windows, player, QTE and boss objects the scene's controllers look up by
 * path, and Order fills a controller's order list by reflection. Actions records, frame by frame,
 * the action types the boss starts. The tests then send Damage and check ScoreManager HP, the
 * requested next scene and, for the raid, the request the result scene sends to the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// the first boss stage (BossSkeleton) as StageInitialize loads it, run over frames until the
	// boss is shot down and the stage asks for "AfterStage".
	public class BossStageTests
	{
		// the HUD objects that Game2DController, its UI* helpers and HelpSubWindow look up; every one
		// gets the widgets they read (UISprite, UIPanel, UILabel, Animation, colliders, UIButtonMessage)
		static readonly string[] HUD =
		{
			"textStart_Anchor/textStart_Panel_start/Sprite (text_START)", "textStart_Anchor/textStart_Panel_start/Sprite (text_START_ef)",
			"textStart_Anchor/Panel/Sprite (Screen)", "textClear_Anchor", "textReload_Anchor/textReload_Panel", "textStart2_Anchor",
			"textWeapon_Anchor/textWeapon_Panel", "TimeOver_Anchor/Black/Sprite (WhiteChip)", "Damage_Panel/Sprite (Damage)",
			"gameBom_Panel/Sprite (Bom)", "HelpCutIn_Panel/Label_MsgText", "SwordHitEf_Panel/Sprite (SwordHitEf)",
			"Pause/Pause_Anchor/Pause_Panel/Btn_Play", "Pause/Pause_Anchor/Play_Panel/Btn_Pause", "Pause/Pause_Anchor/Pause_Panel/Pause_BG/Back",
			"2D_Camera",
			"TimeOver_Anchor/Window/Btn_Yes", "TimeOver_Anchor/Window/Btn_No", "TimeOver_Anchor/Window/Btn_OK", "TimeOver_Anchor/Window/Label_MsgText",
			"TimeOver_Anchor/Window/ItemHave/Label_haveNum", "TimeOver_Anchor/Window/Maney/Label_haveNum", "TimeOver_Anchor/Window/Maney/Label_priceNum",
			"Time_Bar/Sprite (Time_Bar)", "Time_Bar_Damage/Sprite (Time_Bar)", "Time_s1", "Time_s2", "Time_m1", "Time_m2",
			"TimeOver_Anchor/Text",
			"Gun_Anchor/GunIcon", "Gun_Frame/Gun_ef", "Gun1_Icon/Icon", "Gun2_Icon/Icon", "Gun1_status/status", "Gun2_status/status", "GunLife", "GunLife_bar/Bar",
			"Reload_Anchor/Reload (nokori)/Reload_ef", "Reload_Anchor/Reload_parts", "Reload_Anchor/Bullet/BulletNum_Mugen", "Reload_Anchor/Bullet/Bullet_ef",
			"Reload_Anchor/atari", "Reload_Anchor/atari2",
			"BomIcon_Anchor/Bom/Icon_Bom", "BomIcon_Anchor/Bom/Icon_Bom_Num", "BomIcon_Anchor/Bom/Icon_Bom_Kakeru", "BomIcon_Anchor/Help/Icon_Help",
			"GunTarget/GunTarget_Panel/Sprite (target)", "GunTarget/GunTarget_Panel/target_ef", "Effect/Effect_GunHit_Snow",
			"ClaseWindow_Anchor/ClaseWindow_Panel/SubWindow_Back", "ClaseWindow_Anchor/ClaseWindow_Panel/window/Btn_Yes", "ClaseWindow_Anchor/ClaseWindow_Panel/window/Btn_No",
		};
		// the boss window of each stage's boss area (UIBossWindow), under "BossWindow0" + stage
		static readonly string[] BOSS_WINDOW =
		{
			"_Anchor/Black/Sprite (WhiteChip)", "_Anchor/Window/Boss", "_Anchor/Window/WeekPoint", "_Anchor/Window/Btn_OK",
			"_Anchor/Window/Text01", "_Anchor/Window/Text02_HP", "_Anchor/Window/Text03_HPtotal",
			"_Anchor/Window/BG/Text_bgHP", "_Anchor/Window/BG/Text_bgSlash",
		};
		/// <summary>
		/// Every object on each widget path gets one of each of these, so a lookup of any of them
		/// on any level of the path succeeds.
		/// </summary>
		static readonly Type[] WIDGETS = { typeof(UISprite), typeof(UIPanel), typeof(UILabel), typeof(Animation), typeof(BoxCollider),
			typeof(SphereCollider), typeof(UIButtonMessage), typeof(TweenColor) };

		/// <summary>
		/// Walks from the leaf up through each parent; the GetComponent check keeps shared
		/// ancestors, such as Reload_Anchor under many paths, to a single component of each type.
		/// </summary>
		static void Widgets(string i_path)
		{
			Make(i_path);
			GameObject leaf = GameObject.Find(i_path);
			for (Transform t = leaf.transform; t != null; t = t.parent)
			{
				foreach (Type type in WIDGETS)
				{
					if (t.gameObject.GetComponent(type) == null) t.gameObject.AddComponent(type);
				}
			}
		}

		// the boss as the scene holds it: i_boss under Enemy/BossGroup, one action slot the
		// controller's orders write their type into; the scene's controller on "GameSystem"
		static void BuildBossStage(string i_boss, Type i_boss_type, Type i_controller)
		{
			foreach (string path in HUD) Widgets(path);
			foreach (string stage in new string[] { "1", "2" })
			{
				// Windows for both stages are built so either boss finds its own: "BossWindow0" +
				// "1" + "_Anchor/Window/Btn_OK" gives the BossWindow01_Anchor/Window/Btn_OK path
				// the first test taps.
				foreach (string part in BOSS_WINDOW) Widgets("BossWindow0" + stage + part);
			}
			for (int i = 1; i <= 4; i++)
			{
				Widgets("Reload_Anchor/Reload (nokori)/ReloadNokoriNum_" + i);
				Widgets("Reload_Anchor/Reload (nokori)/ReloadNokoriNum_" + i + "ef");
				Widgets("Reload_Anchor/Reload (nokori)/ReloadTotalNum_" + i);
				Widgets("Reload_Anchor/Bullet/BulletNum_s" + i);
			}
			// The D2 format gives Score_01 through Score_10, and the next line Hihou_01 through
			// Hihou_06.
			for (int i = 1; i <= 10; i++) Widgets(string.Format("ScoreNum/Score_{0:D2}", i));
			for (int i = 1; i <= 6; i++) Widgets(string.Format("Hihou_Panel/Hihou_{0:D2}", i));
			foreach (string part in new string[] { "window/Btn_Yes/Background", "window/Btn_No/Background", "window/Btn_Ok/Background", "window/Label_Text1", "SubWindow_Back" })
			{
				Widgets("_SubWindow_Big/SubWindow_Big_Anchor/SubWindow_Big_Panel/" + part);
			}
			foreach (string anchor in new string[] { "textStart_Anchor", "textClear_Anchor", "textReload_Anchor", "textStart2_Anchor", "textWeapon_Anchor" })
			{
				Make(anchor, typeof(SignText));
			}
			Make("2D_Camera", typeof(Camera));
			Make("_SubWindow_Big", typeof(HelpSubWindow));
			// The MainCamera tag is what Unity's Camera.main looks for.
			Make("Main Camera", typeof(Camera)).tag = "MainCamera";
			Make("Qte", typeof(QteFT), typeof(QteCritical), typeof(QteSCLeftTime), typeof(QteSCTargetMark), typeof(QteSC), typeof(QteController));
			Make("SlicerQTE_Panel/Btn", typeof(BoxCollider));	// the slicer QTE's mark (paused with the game)
			Make("SlicerQTE_Panel/Btn/SlideBtn", typeof(UISprite));
			Make("SlicerQTE_Panel/Btn/SlideBtn_ov", typeof(UISprite));
			Make("GunTarget", typeof(GunTargetController));
			// the rail camera: the player's animation of 20 s
			AnimationClip rail = new AnimationClip();
			rail.name = "Rail";
			rail.length = 20f;
			Animation anim = Make("Player", typeof(Animation), typeof(CharacterController), typeof(Player), typeof(PlayerEquip), typeof(PlayerController),
				typeof(CameraController)).animation;
			// Registered under its own name and set as the default clip, so plain playback of the
			// Player's Animation runs the 20 s rail.
			anim.AddClip(rail, rail.name);
			anim.clip = rail;
			Make("GunController", typeof(GunController));
			Make("Bomb", typeof(BombController));

			GameObject boss = Make("Enemy/BossGroup/" + i_boss, typeof(CharacterController), typeof(Animation));
			boss.transform.position = new Vector3(0f, 0f, 10f);
			Enemy enemy = (Enemy)boss.AddComponent(i_boss_type);
			// The cAction constructor is not public, hence Activator with nonPublic true.
			Enemy.cAction act = (Enemy.cAction)Activator.CreateInstance(typeof(Enemy.cAction), true);
			// NUM is the idle value: Actions ignores it and treats a return to it as the end of an
			// action.
			act.type = Enemy.eActType.NUM;
			enemy.m_act = new Enemy.cAction[] { act };
			boss.AddComponent<EnemyController>();
			Make("Enemy/BossGroup", typeof(EnemyGroup));

			// Every boss stage shares these HUD components; the stage-specific controller is added
			// last from i_controller.
			GameObject system = Make("GameSystem", typeof(UITimeOver), typeof(UIGameScore), typeof(UIGameTime), typeof(UIGameGun), typeof(UIArtifact),
				typeof(UIQuit), typeof(UIBossWindow), typeof(Game2DController));
			system.AddComponent(i_controller);
		}

		/// <summary>
		/// Builds the skeleton boss stage; each order becomes a cBossOrder with value 0 and a zero
		/// position.
		/// </summary>
		static void BuildBossStage(BossStageSceneController.eBossOrder[] i_orders)
		{
			BuildBossStage("bos_base", typeof(BossSkeleton), typeof(BossStageSceneController));
			BossStageSceneController ctrl = GameObject.Find("GameSystem").GetComponent<BossStageSceneController>();
			ctrl.m_boss_order = Array.ConvertAll(i_orders, order => Order<BossStageSceneController.cBossOrder>(order, 0f, Vector3.zero));
		}

		// the managers as StageInitialize leaves them for a boss fight
		static ScoreManager BossFight()
		{
			// Run before each scene is built, so managers and scores from earlier tests do not
			// carry over.
			TestSupport.ResetEngine();
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(TimeManager), typeof(SoundManager), typeof(AchievementDataManager),
				typeof(EnemyDataManager), typeof(ItemDataManager));
			ItemDataManager.GetInstance().LoadItemData();
			ResultTests.DefaultEquipment();
			UserDataManager.GetInstance().UserID = "member-1";	// the player's own save folder
			// The folder for "member-1" is created under the persistent data path so saving during
			// the fight has somewhere to write.
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "member-1"));
			ScoreManager score = ScoreManager.GetInstance();
			// The tutorial is over and neither tutorial nor raid is next, so the scene plays as a
			// plain boss stage; tests change StageNum, AreaNum or NextRaidBoss afterwards.
			score.TutorialStateAdvance = ScoreManager.eTutorialStateAdvance.End;
			score.NextTutorial = false;
			score.NextRaidBoss = false;
			score.StageNum = 0;
			score.StageLevel = 0;
			return score;
		}

		[Fact]
		public void BossGoesThroughItsOrdersAndItsDefeatEndsTheStage()
		{
			ScoreManager score = BossFight();
			score.AreaNum = 4;	// the boss area: the HUD builds the boss HP bar and damage numbers from their prefabs
			// Boss index 0 starts at 1000 of 1000: 400 damage leaves 600 after a step, and the
			// further 700 exceeds what is left, so HP ends at 0.
			score.SetBossMaxHp(0, 1000);
			score.SetBossHp(0, 1000);

			BossStageSceneController.eBossOrder[] orders =
			{
				BossStageSceneController.eBossOrder.BOSS_START, BossStageSceneController.eBossOrder.BOSS_R_JUMP,
				BossStageSceneController.eBossOrder.BOSS_L_JUMP, BossStageSceneController.eBossOrder.BOSS_BASE,
			};
			// The builder runs when LoadLevel loads the scene; the boss must exist within 10
			// frames.
			Host.RegisterScene("Stage0105", () => BuildBossStage(orders));
			Application.LoadLevel("Stage0105");
			Assert.True(TestSupport.RunFrames(() => GameObject.Find("bos_base") != null, 10));

			// the boss window opens first and the fight starts after its OK
			UIBossWindow window = GameObject.Find("GameSystem").GetComponent<UIBossWindow>();
			// The fight waits on the window; it is given up to 100 frames to show before its OK is
			// tapped.
			Assert.True(TestSupport.RunFrames(() => window.GetStatus() == UIBossWindow.eStatus.SHOW_WINDOW, 100));
			MainMenuTests.Tap("BossWindow01_Anchor/Window/Btn_OK");

			Enemy boss = GameObject.Find("bos_base").GetComponent<EnemyController>().GetEnemy();
			Assert.Equal(new Enemy.eActType[] { Enemy.eActType.BOSS_START, Enemy.eActType.BOSS_R_JUMP, Enemy.eActType.BOSS_L_JUMP, Enemy.eActType.BOSS_BASE },
				Actions(boss, 4, null));

			// shot as GunController hits it (the physics stand-in hits nothing): the damage number is shown
			// and the HP left is kept in ScoreManager frame by frame
			boss.gameObject.SendMessage("Damage", 400);
			// The damage display is called directly with the same 400 the boss takes.
			GameObject.Find("GameSystem").GetComponent<Game2DController>().PlayBossDamage(400, Vector3.zero);
			const string DAMAGE = "BossDamage(Clone)/BossDamage_Anchor/BossDamage_Panel";
			Assert.True(GameObject.Find(DAMAGE).GetComponent<UIPanel>().enabled);
			// 400 lights Num_3 with the 4 and Num_5 with the last 0, while Num_2, ahead of the
			// leading digit, stays disabled.
			Assert.Equal("TimeNum_m4", GameObject.Find(DAMAGE + "/Num_3").GetComponent<UISprite>().spriteName);
			Assert.Equal("TimeNum_m0", GameObject.Find(DAMAGE + "/Num_5").GetComponent<UISprite>().spriteName);
			Assert.False(GameObject.Find(DAMAGE + "/Num_2").GetComponent<UISprite>().enabled);
			// One frame carries the boss's HP into ScoreManager: 1000 - 400 = 600.
			Host.Step();
			Assert.Equal(600, score.GetBossHp(0));
			Assert.Equal("Stage0105", Host.SceneRequested);	// still playing
			boss.gameObject.SendMessage("Damage", 700);
			// Up to 3000 frames for the defeat to lead to the "AfterStage" request.
			Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "AfterStage", 3000), "the stage did not end");
			Assert.Equal(0, score.GetBossHp(0));
			Assert.True(score.ClearFlag);
		}

		// the boss's actions in the order they begin, until i_count have begun and the last has ended;
		// i_each sees the current one every frame
		static List<Enemy.eActType> Actions(Enemy i_boss, int i_count, Action<Enemy.eActType> i_each)
		{
			List<Enemy.eActType> seen = new List<Enemy.eActType>();
			TestSupport.RunFrames(() =>
			{
				Enemy.eActType type = i_boss.CurrentType;
				// A type is added only when it differs from the last one recorded, so an action
				// that lasts many frames counts once; two identical orders in a row would also be
				// recorded as one.
				if (type != Enemy.eActType.NUM && (seen.Count == 0 || seen[seen.Count - 1] != type)) seen.Add(type);
				if (i_each != null) i_each(type);
				// Stops once i_count types have begun and the boss is back at NUM, so the last
				// action has finished.
				return seen.Count == i_count && type == Enemy.eActType.NUM;
			}, 3000);
			// The RunFrames result is ignored; on timeout the list is just shorter, and the
			// caller's Assert.Equal reports it.
			return seen;
		}

		// an entry of a scene controller's order list (the scene's serializer makes it: its constructor is private)
		static T Order<T>(object i_order, float i_value, Vector3 i_pos)
		{
			// Fields are set by name through reflection; GetField returns null for a renamed or
			// non-public field, and the SetValue call then throws NullReferenceException.
			T order = (T)Activator.CreateInstance(typeof(T), true);
			typeof(T).GetField("boss_order").SetValue(order, i_order);
			typeof(T).GetField("pur_value").SetValue(order, i_value);
			typeof(T).GetField("pur_pos").SetValue(order, i_pos);
			return order;
		}

		// a projectile prefab as Resources gives it (outside the scene), for a throw generator's list
		static GameObject Projectile(string i_name, Type i_type)
		{
			// The cast fails if the loaded asset is not a GameObject; the throw component is added
			// here because the loaded prefab does not carry it.
			GameObject prefab = (GameObject)Resources.Load(i_name);
			prefab.AddComponent(i_type);
			return prefab;
		}

		// boss 2 ("Stage0205"): Boss2 on bos2_base goes through its controller's orders in turn,
		// to the places they give; its fire attack throws through Boss2ThrowGenerator, and its defeat
		// ends the stage
		[Fact]
		public void Boss2GoesThroughItsOrdersThrowsAndItsDefeatEndsTheStage()
		{
			ScoreManager score = BossFight();
			// Stage index 1 selects the second boss: its HP lives at index 1 and its window is
			// BossWindow02.
			score.StageNum = 1;
			score.AreaNum = 4;
			score.SetBossMaxHp(1, 1000);
			score.SetBossHp(1, 1000);
			Host.RegisterScene("Stage0205", () =>
			{
				BuildBossStage("bos2_base", typeof(Boss2), typeof(Boss2StageSceneController));
				Make("Boss2ThrowGenerator", typeof(Boss2ThrowGenerator)).GetComponent<Boss2ThrowGenerator>().m_prefab =
					new GameObject[] { Projectile("bos2_ballet", typeof(Boss2BalletThrow)), Projectile("bos2_slash", typeof(Boss2SlashThrow)) };
				GameObject.Find("GameSystem").GetComponent<Boss2StageSceneController>().m_boss_order = new Boss2StageSceneController.cBossOrder[]
				{
					Order<Boss2StageSceneController.cBossOrder>(Boss2StageSceneController.eBossOrder.BOSS_START, 0f, Vector3.zero),
					Order<Boss2StageSceneController.cBossOrder>(Boss2StageSceneController.eBossOrder.BOSS_R_MOVE, 0f, new Vector3(3f, 0f, 10f)),
					Order<Boss2StageSceneController.cBossOrder>(Boss2StageSceneController.eBossOrder.BOSS_ATK00, 0f, Vector3.zero),
					Order<Boss2StageSceneController.cBossOrder>(Boss2StageSceneController.eBossOrder.BOSS_JUMP, 0f, new Vector3(-3f, 0f, 12f)),
					Order<Boss2StageSceneController.cBossOrder>(Boss2StageSceneController.eBossOrder.BOSS_LANDING, 0f, Vector3.zero),
					Order<Boss2StageSceneController.cBossOrder>(Boss2StageSceneController.eBossOrder.BOSS_BASE, 0.5f, Vector3.zero),
				};
			});
			// Log output is captured for the whole run so the final check can fail on any
			// "Exception:" logged inside a frame, which would otherwise not fail the test.
			string log = TestSupport.Logged(() =>
			{
				Application.LoadLevel("Stage0205");
				Assert.True(TestSupport.RunFrames(() => GameObject.Find("bos2_base") != null, 10));
				UIBossWindow window = GameObject.Find("GameSystem").GetComponent<UIBossWindow>();
				Assert.True(TestSupport.RunFrames(() => window.GetStatus() == UIBossWindow.eStatus.SHOW_WINDOW, 100));
				MainMenuTests.Tap("BossWindow02_Anchor/Window/Btn_OK");

				Enemy boss = GameObject.Find("bos2_base").GetComponent<EnemyController>().GetEnemy();
				bool thrown = false;
				Assert.Equal(new Enemy.eActType[] { Enemy.eActType.BOSS2_START, Enemy.eActType.BOSS2_R_MOVE, Enemy.eActType.BOSS2_ATK00,
					Enemy.eActType.BOSS2_JUMP, Enemy.eActType.BOSS2_LANDING, Enemy.eActType.BOSS2_BASE },
					Actions(boss, 6, type => thrown |= GameObject.Find("bos2_ballet(Clone)") != null));
				Assert.True(thrown, "the fire attack threw nothing");
				// Compared to 3 decimal places; the position is the BOSS_JUMP order's (-3, 0, 12),
				// and the landing that follows, with a zero position, does not move the boss off
				// it.
				Assert.Equal(-3f, boss.transform.position.x, 3);	// landed where the jump went
				Assert.Equal(12f, boss.transform.position.z, 3);

				boss.gameObject.SendMessage("Damage", 400);
				Host.Step();
				// 1000 - 400 = 600; the next 600 brings it to exactly 0.
				Assert.Equal(600, score.GetBossHp(1));
				boss.gameObject.SendMessage("Damage", 600);
				Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "AfterStage", 3000), "the stage did not end");
				Assert.True(score.ClearFlag);
			});
			Assert.DoesNotContain("Exception:", log);
		}

		// the raid fight ("Raid0001"): RaidBoss1 on ride1_base goes through its orders in turn (its
		// shot thrown through BossR1ThrowGenerator, its call bringing in its group until that is shot
		// down, its landing at the order's place); a hit lowers its HP, and when the time runs out the
		// raid result sends the damage done
		[Fact]
		public void RaidBossGoesThroughItsOrdersAndTheDamageDoneIsSentAtTimeOver()
		{
			ScoreManager score = BossFight();
			// This server receives the raid result and is stopped in the finally block even when
			// an assertion fails.
			GameServer.Server server = TestSupport.StartServer();
			// Raid mode with 5000 HP as maximum, current HP and fist HP of boss index 0.
			score.NextRaidBoss = true;
			score.BattleStageRaidBossMaxHP = 5000;
			score.SetBossHp(0, 5000);
			score.SetBossFistHp(0, 5000);
			UserDataManager.GetInstance().Sandglass = 0;
			UserDataManager.GetInstance().RealMoney = 0;
			// Filled in by the scene builder when LoadLevel runs, so it is only usable after the
			// scene has loaded.
			EnemyController minion = null;
			Host.RegisterScene("Raid0001", () =>
			{
				BuildBossStage("ride1_base", typeof(RaidBoss1), typeof(RaidBoss1StageSceneController));
				Make("BossR1ThrowGenerator", typeof(BossR1ThrowGenerator)).GetComponent<BossR1ThrowGenerator>().m_prefab =
					new GameObject[] { Projectile("ride1_bullet", typeof(BossR1BalletThrow)) };
				minion = GameplayTests.Skeleton(Make("Enemy/L1Group1", typeof(EnemyGroup)), "Minion", global::Skeleton.eColor.DEFAULT, 0f);
				GameObject.Find("GameSystem").GetComponent<RaidBoss1StageSceneController>().m_boss_order = new RaidBoss1StageSceneController.cBossOrder[]
				{
					Order<RaidBoss1StageSceneController.cBossOrder>(RaidBoss1StageSceneController.eBossOrder.BOSS_START, 0f, Vector3.zero),
					Order<RaidBoss1StageSceneController.cBossOrder>(RaidBoss1StageSceneController.eBossOrder.BOSS_SHOOT, 0f, Vector3.zero),
					Order<RaidBoss1StageSceneController.cBossOrder>(RaidBoss1StageSceneController.eBossOrder.BOSS_CALL, 0f, Vector3.zero),
					Order<RaidBoss1StageSceneController.cBossOrder>(RaidBoss1StageSceneController.eBossOrder.BOSS_BASE, 0.5f, Vector3.zero),
					Order<RaidBoss1StageSceneController.cBossOrder>(RaidBoss1StageSceneController.eBossOrder.BOSS_LAND, 0f, new Vector3(4f, 0f, 12f)),
				};
			});
			try
			{
				string log = TestSupport.Logged(() =>
				{
					Application.LoadLevel("Raid0001");
					Assert.True(TestSupport.RunFrames(() => GameObject.Find("ride1_base") != null, 10));

					Enemy boss = GameObject.Find("ride1_base").GetComponent<EnemyController>().GetEnemy();
					bool thrown = false, called = false;
					Assert.Equal(new Enemy.eActType[] { Enemy.eActType.RAID_BOSS1_START, Enemy.eActType.RAID_BOSS1_SHOOT, Enemy.eActType.RAID_BOSS1_CALL,
						Enemy.eActType.RAID_BOSS1_BASE, Enemy.eActType.RAID_BOSS1_LAND }, Actions(boss, 5, type =>
					{
						thrown |= GameObject.Find("ride1_bullet(Clone)") != null;
						// Counted only while the minion is visible and alive during the call;
						// shooting it down with 99999 damage lets the call action end.
						if (type == Enemy.eActType.RAID_BOSS1_CALL && minion.IsVisible && minion.GetEnemy().HP > 0)
						{
							called = true;
							minion.Damage(99999);	// the called minion, once it has appeared, is shot down
						}
					}));
					Assert.True(thrown, "the shot threw nothing");
					Assert.True(called, "the call brought in no minion");
					Assert.NotNull(GameObject.Find("BossHP(Clone)/BossHP_Bar/Sprite (BossHP_Bar)"));
					Assert.Equal(4f, boss.transform.position.x, 3);
					Assert.Equal(12f, boss.transform.position.z, 3);

					boss.gameObject.SendMessage("Damage", 1200);
					Host.Step();
					// 5000 - 1200 = 3800.
					Assert.Equal(3800, score.GetBossHp(0));
					// Time is set almost out, and answering No on the time-over window ends the
					// fight without continuing.
					TimeManager.GetInstance().SetTime(0.1f);		// the play time runs out
					MainMenuTests.Tap("TimeOver_Anchor/Window/Btn_No");
					Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "AfterStage", 500), "the fight did not end");

					Host.RegisterScene("BossResult", ResultTests.BuildBossResult);
					Application.LoadLevel("BossResult");
					// The result scene is given up to 5000 frames to send its request.
					Assert.True(TestSupport.RunFrames(() => server.LastRequest("/raidBossApi/resultRaidBoss.php") != null, 5000), "no raid result sent");
				});
				Assert.DoesNotContain("Exception:", log);
				string sent = server.LastRequest("/raidBossApi/resultRaidBoss.php");
				// The 1200 damage done is sent, and isKilled is "0" because the boss still has
				// 3800 HP.
				Assert.Contains("\"damage\":1200", sent);
				Assert.Contains("\"isKilled\":\"0\"", sent);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
