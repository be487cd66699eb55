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

		// the boss as the scene holds it: "bos_base" under Enemy/BossGroup, one action slot the
		// controller's orders write their type into
		static void BuildBossStage(BossStageSceneController.eBossOrder[] i_orders)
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

			GameObject boss = Make("Enemy/BossGroup/bos_base", typeof(CharacterController), typeof(Animation));
			BossSkeleton ske = boss.AddComponent<BossSkeleton>();
			Enemy.cAction act = (Enemy.cAction)Activator.CreateInstance(typeof(Enemy.cAction), true);
			act.type = Enemy.eActType.NUM;
			ske.m_act = new Enemy.cAction[] { act };
			boss.AddComponent<EnemyController>();
			Make("Enemy/BossGroup", typeof(EnemyGroup));

			GameObject system = Make("GameSystem", typeof(UITimeOver), typeof(UIGameScore), typeof(UIGameTime), typeof(UIGameGun), typeof(UIArtifact),
				typeof(UIQuit), typeof(Game2DController));
			BossStageSceneController ctrl = system.AddComponent<BossStageSceneController>();
			ctrl.m_boss_order = new BossStageSceneController.cBossOrder[i_orders.Length];
			for (int i = 0; i < i_orders.Length; i++)
			{
				ctrl.m_boss_order[i] = (BossStageSceneController.cBossOrder)Activator.CreateInstance(typeof(BossStageSceneController.cBossOrder), true);
				ctrl.m_boss_order[i].boss_order = i_orders[i];
			}
		}

		[Fact]
		public void BossGoesThroughItsOrdersAndItsDefeatEndsTheStage()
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
			// the boss stage of stage 1 is area 4 ("Stage0105"), but there the HUD builds the boss HP bar and
			// damage numbers from prefabs whose children the engine stand-in's blank art does not have
			score.AreaNum = 3;
			score.StageLevel = 0;
			score.SetBossMaxHp(0, 1000);
			score.SetBossHp(0, 1000);

			BossStageSceneController.eBossOrder[] orders =
			{
				BossStageSceneController.eBossOrder.BOSS_START, BossStageSceneController.eBossOrder.BOSS_R_JUMP,
				BossStageSceneController.eBossOrder.BOSS_L_JUMP, BossStageSceneController.eBossOrder.BOSS_BASE,
			};
			Host.RegisterScene("Stage0104", () => BuildBossStage(orders));
			Application.LoadLevel("Stage0104");
			Assert.True(TestSupport.RunFrames(() => GameObject.Find("bos_base") != null, 10));

			Enemy boss = GameObject.Find("bos_base").GetComponent<EnemyController>().GetEnemy();
			List<Enemy.eActType> seen = new List<Enemy.eActType>();
			TestSupport.RunFrames(() =>
			{
				Enemy.eActType type = boss.CurrentType;
				if (type != Enemy.eActType.NUM && (seen.Count == 0 || seen[seen.Count - 1] != type)) seen.Add(type);
				return seen.Count == 4;
			}, 3000);
			Assert.Equal(new Enemy.eActType[] { Enemy.eActType.BOSS_START, Enemy.eActType.BOSS_R_JUMP, Enemy.eActType.BOSS_L_JUMP, Enemy.eActType.BOSS_BASE }, seen);

			// shot as GunController hits it: the HP left is kept in ScoreManager frame by frame
			boss.gameObject.SendMessage("Damage", 400);
			Host.Step();
			Assert.Equal(600, score.GetBossHp(0));
			Assert.Equal("Stage0104", Host.SceneRequested);	// still playing
			boss.gameObject.SendMessage("Damage", 700);
			Assert.True(TestSupport.RunFrames(() => Host.SceneRequested == "AfterStage", 3000), "the stage did not end");
			Assert.Equal(0, score.GetBossHp(0));
			Assert.True(score.ClearFlag);
		}
	}
}
