using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static PlayerStart.Program;

namespace Tests
{
	// J31: the first boss stage (BossSkeleton) as StageInitialize loads it, run over frames until the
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
			// the boss window of stage 1's boss area (UIBossWindow)
			"BossWindow01_Anchor/Black/Sprite (WhiteChip)", "BossWindow01_Anchor/Window/Boss", "BossWindow01_Anchor/Window/WeekPoint", "BossWindow01_Anchor/Window/Btn_OK",
			"BossWindow01_Anchor/Window/Text01", "BossWindow01_Anchor/Window/Text02_HP", "BossWindow01_Anchor/Window/Text03_HPtotal",
			"BossWindow01_Anchor/Window/BG/Text_bgHP", "BossWindow01_Anchor/Window/BG/Text_bgSlash",
		};
		static readonly Type[] WIDGETS = { typeof(UISprite), typeof(UIPanel), typeof(UILabel), typeof(Animation), typeof(BoxCollider),
			typeof(SphereCollider), typeof(UIButtonMessage), typeof(TweenColor) };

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
		static void BuildBossStage(string i_boss, Type i_controller)
		{
			foreach (string path in HUD) Widgets(path);
			for (int i = 1; i <= 4; i++)
			{
				Widgets("Reload_Anchor/Reload (nokori)/ReloadNokoriNum_" + i);
				Widgets("Reload_Anchor/Reload (nokori)/ReloadNokoriNum_" + i + "ef");
				Widgets("Reload_Anchor/Reload (nokori)/ReloadTotalNum_" + i);
				Widgets("Reload_Anchor/Bullet/BulletNum_s" + i);
			}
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
			Make("Main Camera", typeof(Camera)).tag = "MainCamera";
			Make("Qte", typeof(QteFT), typeof(QteCritical), typeof(QteSC), typeof(QteController));
			Make("GunTarget", typeof(GunTargetController));
			// the rail camera: the player's animation of 20 s
			AnimationClip rail = new AnimationClip();
			rail.name = "Rail";
			rail.length = 20f;
			Animation anim = Make("Player", typeof(Animation), typeof(CharacterController), typeof(Player), typeof(PlayerEquip), typeof(PlayerController),
				typeof(CameraController)).animation;
			anim.AddClip(rail, rail.name);
			anim.clip = rail;
			Make("GunController", typeof(GunController));
			Make("Bomb", typeof(BombController));

			GameObject boss = Make("Enemy/BossGroup/" + i_boss, typeof(CharacterController), typeof(Animation));
			BossSkeleton ske = boss.AddComponent<BossSkeleton>();
			Enemy.cAction act = (Enemy.cAction)Activator.CreateInstance(typeof(Enemy.cAction), true);
			act.type = Enemy.eActType.NUM;
			ske.m_act = new Enemy.cAction[] { act };
			boss.AddComponent<EnemyController>();
			Make("Enemy/BossGroup", typeof(EnemyGroup));

			GameObject system = Make("GameSystem", typeof(UITimeOver), typeof(UIGameScore), typeof(UIGameTime), typeof(UIGameGun), typeof(UIArtifact),
				typeof(UIQuit), typeof(UIBossWindow), typeof(Game2DController));
			system.AddComponent(i_controller);
		}

		static void BuildBossStage(BossStageSceneController.eBossOrder[] i_orders)
		{
			BuildBossStage("bos_base", typeof(BossStageSceneController));
			BossStageSceneController ctrl = GameObject.Find("GameSystem").GetComponent<BossStageSceneController>();
			ctrl.m_boss_order = new BossStageSceneController.cBossOrder[i_orders.Length];
			for (int i = 0; i < i_orders.Length; i++)
			{
				ctrl.m_boss_order[i] = (BossStageSceneController.cBossOrder)Activator.CreateInstance(typeof(BossStageSceneController.cBossOrder), true);
				ctrl.m_boss_order[i].boss_order = i_orders[i];
			}
		}

		// the managers as StageInitialize leaves them for a boss fight
		static ScoreManager BossFight()
		{
			TestSupport.ResetEngine();
			Make("MainSystem", typeof(QuitSaveBehaviour), typeof(UserDataManager), typeof(ScoreManager), typeof(TimeManager), typeof(SoundManager), typeof(AchievementDataManager),
				typeof(EnemyDataManager), typeof(ItemDataManager));
			ItemDataManager.GetInstance().LoadItemData();
			ScoreManager score = ScoreManager.GetInstance();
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
			score.SetBossMaxHp(0, 1000);
			score.SetBossHp(0, 1000);

			BossStageSceneController.eBossOrder[] orders =
			{
				BossStageSceneController.eBossOrder.BOSS_START, BossStageSceneController.eBossOrder.BOSS_R_JUMP,
				BossStageSceneController.eBossOrder.BOSS_L_JUMP, BossStageSceneController.eBossOrder.BOSS_BASE,
			};
			Host.RegisterScene("Stage0105", () => BuildBossStage(orders));
			Application.LoadLevel("Stage0105");
			Assert.True(TestSupport.RunFrames(() => GameObject.Find("bos_base") != null, 10));

			// the boss window opens first and the fight starts after its OK
			UIBossWindow window = GameObject.Find("GameSystem").GetComponent<UIBossWindow>();
			Assert.True(TestSupport.RunFrames(() => window.GetStatus() == UIBossWindow.eStatus.SHOW_WINDOW, 100));
			MainMenuTests.Tap("BossWindow01_Anchor/Window/Btn_OK");

			Enemy boss = GameObject.Find("bos_base").GetComponent<EnemyController>().GetEnemy();
			List<Enemy.eActType> seen = new List<Enemy.eActType>();
			TestSupport.RunFrames(() =>
			{
				Enemy.eActType type = boss.CurrentType;
				if (type != Enemy.eActType.NUM && (seen.Count == 0 || seen[seen.Count - 1] != type)) seen.Add(type);
				return seen.Count == 4;
			}, 3000);
			Assert.Equal(new Enemy.eActType[] { Enemy.eActType.BOSS_START, Enemy.eActType.BOSS_R_JUMP, Enemy.eActType.BOSS_L_JUMP, Enemy.eActType.BOSS_BASE }, seen);

			// shot as GunController hits it (the physics stand-in hits nothing): the damage number is shown
			// and the HP left is kept in ScoreManager frame by frame
			boss.gameObject.SendMessage("Damage", 400);
			GameObject.Find("GameSystem").GetComponent<Game2DController>().PlayBossDamage(400, Vector3.zero);
			const string DAMAGE = "BossDamage(Clone)/BossDamage_Anchor/BossDamage_Panel";
			Assert.True(GameObject.Find(DAMAGE).GetComponent<UIPanel>().enabled);
			Assert.Equal("TimeNum_m4", GameObject.Find(DAMAGE + "/Num_3").GetComponent<UISprite>().spriteName);
			Assert.Equal("TimeNum_m0", GameObject.Find(DAMAGE + "/Num_5").GetComponent<UISprite>().spriteName);
			Assert.False(GameObject.Find(DAMAGE + "/Num_2").GetComponent<UISprite>().enabled);
			Host.Step();
			Assert.Equal(600, score.GetBossHp(0));
			Assert.Equal("Stage0105", Host.SceneRequested);	// still playing
			boss.gameObject.SendMessage("Damage", 700);
			Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "AfterStage", 3000), "the stage did not end");
			Assert.Equal(0, score.GetBossHp(0));
			Assert.True(score.ClearFlag);
		}

		// J19: the raid fight ("Raid0001"): its HUD builds the boss HP bar and damage numbers from their
		// prefabs, and after the start the fight goes on to MAIN
		[Fact]
		public void RaidFightLeavesItsStart()
		{
			ScoreManager score = BossFight();
			score.NextRaidBoss = true;
			score.BattleStageRaidBossMaxHP = 5000;
			Host.RegisterScene("Raid0001", () =>
			{
				BuildBossStage("ride1_base", typeof(RaidBoss1StageSceneController));
				GameObject.Find("GameSystem").GetComponent<RaidBoss1StageSceneController>().m_boss_order = new RaidBoss1StageSceneController.cBossOrder[0];
			});
			Application.LoadLevel("Raid0001");
			Host.Step();
			StageSceneController raid = GameObject.Find("GameSystem").GetComponent<RaidBoss1StageSceneController>();
			System.Reflection.FieldInfo status = typeof(StageSceneController).GetField("m_status", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Assert.True(TestSupport.RunFrames(() => status.GetValue(raid).ToString() == "MAIN", 1000), "the raid stayed in " + status.GetValue(raid));
			Assert.NotNull(GameObject.Find("BossHP(Clone)/BossHP_Bar/Sprite (BossHP_Bar)"));
		}
	}
}
