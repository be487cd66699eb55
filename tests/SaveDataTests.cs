using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The device save files through SaveDataManager, as InitialCheck, the stages and the title scene use them.
	public class SaveDataTests
	{
		// the manager object whose managers SaveDataManager reads and fills; with i_make_dir, the user's
		// folder as SceneInitialCheckController.CreateUserDirectory makes it
		private static void SetUp(string i_user_id, bool i_make_dir)
		{
			string dir = TestSupport.ResetEngine();
			GameObject system = new GameObject("MainSystem");
			system.AddComponent<UserDataManager>();
			system.AddComponent<ScoreManager>();
			system.AddComponent<AchievementDataManager>();
			UserDataManager.GetInstance().UserID = i_user_id;
			if (i_make_dir)
			{
				Directory.CreateDirectory(Path.Combine(dir, i_user_id));
			}
		}

		[Fact]
		public void EachSaveFileLoadsBackWhatWasSaved()
		{
			SetUp("user1", true);
			SaveDataManager save = SaveDataManager.GetInstance();
			UserDataManager user = UserDataManager.GetInstance();
			ScoreManager score = ScoreManager.GetInstance();
			GameDataManager game = GameDataManager.GetInstance();

			// pirates_cmn.dat (InitialDownload / InitialCheck)
			user.AssetBundleVersion = "7";
			game.MembershipFlag = true;
			save.SaveCommon(true);
			user.AssetBundleVersion = "0";
			Assert.True(save.LoadCommon());
			Assert.Equal("7", user.AssetBundleVersion);
			Assert.True(save.CommonData.is_first_reqisted);

			// UserID/pirates.dat (registration)
			user.IsRegisted = true;
			user.MobileID = 4321;
			save.Save(true);
			user.IsRegisted = false;
			user.MobileID = 0;
			Assert.True(save.Load());
			Assert.True(user.IsRegisted);
			Assert.Equal(4321u, user.MobileID);
			Assert.True(save.IsExist("user1"));

			// UserID/pirates_scr.dat (a stage's result, written on a background thread)
			score.InitializeScore();
			score.StageNum = 1;
			score.AreaNum = 4;
			score.GameMoney = 300;
			score.SetItem(1, 2);
			score.SetItem(6, 1);
			score.SetBossHp(1, 777);
			score.NextRaidBoss = false;
			game.HelperID = "helper9";
			equipData equip = new equipData();
			equip.GunSlotCount = 3;
			equip.EquipGunId0 = "GUN10000";
			game.EquipData = equip;
			AchievementDataManager.AchievementData achieve = new AchievementDataManager.AchievementData();
			achieve.kill_enemy_num = 42;
			AchievementDataManager.GetInstance().AchieveData = achieve;
			save.SaveScore();
			Assert.True(TestSupport.RunFrames(() => !save.IsSavingScore()), "the score save did not finish");

			// a new start (the title scene) reads it back
			score.InitializeScore();
			score.StageNum = 0;
			score.AreaNum = 0;
			score.SetBossHp(1, 0);
			game.HelperID = string.Empty;
			game.EquipData = null;
			AchievementDataManager.GetInstance().AchieveData = new AchievementDataManager.AchievementData();
			save.LoadScore();
			Assert.Equal(1, score.StageNum);
			Assert.Equal(4, score.AreaNum);
			Assert.Equal(4u, save.ScoreData.areaId);	// SceneController goes on to "BossResult" by this
			Assert.Equal(300, score.GameMoney);
			Assert.Equal(2, score.GetItem(1));
			Assert.Equal(1, score.GetItem(6));
			Assert.Equal(777, score.GetBossHp(1));
			Assert.Equal("helper9", game.HelperID);
			Assert.Equal(3u, game.EquipData.GunSlotCount);
			Assert.Equal("GUN10000", game.EquipData.EquipGunId0);
			Assert.Equal(42, AchievementDataManager.GetInstance().AchieveData.kill_enemy_num);

			// pirates_debug.dat
			game.DebugData.invincible = true;
			save.SaveDebug();
			game.DebugData = new GameDataManager.debugData();
			save.LoadDebug();
			Assert.True(game.DebugData.invincible);
			game.DebugData = new GameDataManager.debugData();	// a release player again for the tests after
		}

		[Fact]
		public void MissingSaveFilesLeaveTheValuesAndTheScoreLoadThrows()
		{
			SetUp("nobody", false);
			SaveDataManager save = SaveDataManager.GetInstance();
			UserDataManager user = UserDataManager.GetInstance();
			ScoreManager score = ScoreManager.GetInstance();

			user.AssetBundleVersion = "5";
			Assert.False(save.LoadCommon());
			Assert.Equal("5", user.AssetBundleVersion);

			// InitialCheck registers the user anew when Load fails
			user.MobileID = 99;
			Assert.False(save.Load());
			Assert.Equal(99u, user.MobileID);
			Assert.False(save.IsExist("nobody"));

			// SceneController.UpdateGotoNext catches this and registers / goes on to the main menu
			score.StageNum = 2;
			Assert.ThrowsAny<Exception>(() => save.LoadScore());
			Assert.Equal(2, score.StageNum);

			GameDataManager.GetInstance().DebugData.find_raidboss = true;
			save.LoadDebug();
			Assert.True(GameDataManager.GetInstance().DebugData.find_raidboss);
		}
	}
}
