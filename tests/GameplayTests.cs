using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The stage rules: guns loaded from their item rows, damage both ways, and an enemy group over frames.
	public class GameplayTests
	{
		const float STEP = 1f / 30f;	// one frame of the engine stand-in

		// the managers of the "MainSystem" prefab that the weapons and enemies read, with the master data loaded
		static ItemDataManager MainSystem()
		{
			TestSupport.ResetEngine();
			GameObject main = new GameObject("MainSystem");
			main.AddComponent<ScoreManager>();
			main.AddComponent<EnemyDataManager>();
			main.AddComponent<SoundManager>();
			main.AddComponent<ItemDataManager>();
			// the tables are read once a run; a manager made after Host.Reset loads them as the download scene does
			ItemDataManager.GetInstance().LoadItemData();
			ScoreManager.GetInstance().StageLevel = 0;
			ScoreManager.GetInstance().NextTutorial = false;
			return ItemDataManager.GetInstance();
		}

		// as PlayerEquip.ReferItemData makes each gun
		static Gun Equip(ItemDataManager mng, string id, int slot, int durability)
		{
			Gun gun = new Gun();
			gun.Initialize();
			gun.SetParam(mng, id, slot, durability);
			return gun;
		}

		// a sword skeleton below the group as a stage scene holds it: the object is inactive until the group
		// appears, and its fields (set in the scene, before Awake) give its colour, start delay and one long action
		internal static EnemyController Skeleton(GameObject group, string name, Skeleton.eColor color, float start_delay)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.transform.parent = group.transform;
			go.AddComponent<CharacterController>();
			go.AddComponent<Animation>();
			Skeleton ske = go.AddComponent<Skeleton>();
			ske.m_color = color;
			ske.m_start_act_time = start_delay;
			// cAction has only a private constructor: the scene's serializer makes it
			Enemy.cAction act = (Enemy.cAction)Activator.CreateInstance(typeof(Enemy.cAction), true);
			act.type = Enemy.eActType.BASE;
			act.time = 100f;
			ske.m_act = new Enemy.cAction[] { act };
			return go.AddComponent<EnemyController>();
		}

		[Fact]
		public void GunFiresFromItsMagazineReloadsFromItsBulletsAndWears()
		{
			ItemDataManager mng = MainSystem();

			// GUN20000: a shotgun of 2 loaded and 20 more bullets, here with 3 durability points left
			Gun gun = Equip(mng, "GUN20000", 0, 3);
			Assert.Equal(Gun.Type.ShotGun, gun.GunType);
			Assert.Equal(0.8f, gun.Interval);
			Assert.True(gun.Fire());			// one shot left
			gun.Reload();						// tops up only the spent one
			Assert.Equal(2, gun.NowLoadedNum);
			Assert.Equal(19, gun.RemainedNum);
			Assert.True(gun.Fire());
			Assert.False(gun.Fire());			// the last shot empties the magazine
			Assert.False(gun.Fire());			// an empty gun does not fire nor wear
			Assert.Equal(0, gun.NowLoadedNum);
			Assert.Equal(0, gun.NowDurabilityPoint);
			gun.Reload();
			Assert.True(gun.Fire());
			Assert.Equal(0, gun.NowDurabilityPoint);	// worn out, never below 0
			Assert.Equal(1, gun.NowLoadedNum);
			Assert.Equal(17, gun.RemainedNum);

			// shoot it dry: the last reload holds the single bullet left
			while (gun.RemainedNum > 0)
			{
				while (gun.Fire()) { }
				gun.Reload();
			}
			Assert.Equal(1, gun.NowLoadedNum);
			gun.ResetBulletNum();				// the continue refills only a gun with nothing left
			Assert.Equal(1, gun.NowLoadedNum);
			Assert.False(gun.Fire());
			gun.Reload();
			Assert.Equal(0, gun.NowLoadedNum);
			gun.ResetBulletNum();
			Assert.Equal(2, gun.NowLoadedNum);

			// the default gun as PlayerEquip loads it (slot -1, durability -1): bullets and durability never run out
			Gun def = Equip(mng, "GUN00000", -1, -1);
			Assert.True(def.Inexhaustive);
			Assert.True(def.DurabilityInexhaustive);
			for (int i = 0; i < 5; i++) Assert.True(def.Fire());
			Assert.False(def.Fire());
			def.Reload();
			Assert.Equal(6, def.NowLoadedNum);
			Assert.Equal(-1, def.NowDurabilityPoint);

			// an id with no row loads nothing: the gun stays empty
			Gun none = new Gun();
			none.Initialize();
			Assert.False(none.SetParam(mng, "GUN99999", 0, 10));
			Assert.False(none.Fire());
		}

		[Fact]
		public void GunControllerShootsAgainOnlyAfterTheGunsInterval()
		{
			ItemDataManager mng = MainSystem();
			// the stage objects GunController looks up
			new GameObject("GameSystem");
			new GameObject("Player");
			GameObject effect = new GameObject("Effect");
			new GameObject("Effect_GunHit_Snow").transform.parent = effect.transform;
			GameObject panel = new GameObject("GunTarget_Panel");
			panel.transform.parent = new GameObject("GunTarget").transform;
			new GameObject("Sprite (target)").AddComponent<UISprite>().transform.parent = panel.transform;
			new GameObject("target_ef").AddComponent<UISprite>().transform.parent = panel.transform;
			GameObject.Find("GunTarget").AddComponent<GunTargetController>();
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			GunController ctrl = new GameObject("GunController").AddComponent<GunController>();
			ctrl.m_effect_handgun = new GunController.EffectTypeData();
			ctrl.m_effect_handgun.m_miss = new GunController.EffectData();

			Gun gun = Equip(mng, "GUN00000", -1, -1);	// 0.5 s between shots
			ctrl.SetUseGun(gun);
			ctrl.SetEnableGun(true);

			Assert.True(TestSupport.RunFrames(() => ctrl.Use(), 100), "the first shot never went");
			Assert.Equal(5, gun.NowLoadedNum);
			int frames = 0;
			while (!ctrl.Use())
			{
				Assert.True(++frames < 100, "the second shot never went");
				Host.Step();
			}
			Assert.InRange(frames * STEP, gun.Interval, gun.Interval + 2 * STEP);
			Assert.Equal(4, gun.NowLoadedNum);			// refused shots spend nothing
		}

		[Fact]
		public void DamageToThePlayerIsTheAttackLessTheGuardsDefence()
		{
			ItemDataManager mng = MainSystem();
			GameObject group = new GameObject("L1GpA");
			group.AddComponent<EnemyGroup>();
			EnemyController ec = Skeleton(group, "Ske", global::Skeleton.eColor.WHITE, 0f);
			ec.gameObject.SetActive(true);
			Enemy enemy = ec.GetEnemy();
			Assert.Equal(7, enemy.AttackPower);		// L1SKSWWH
			ProjectileBase bottle = new GameObject("Bottle").AddComponent<ProjectileParabola>();
			bottle.PlayerDamage = 10f;				// as a throwing skeleton sets it

			// PlayerEquip's guards: the cloth coat (defence 5) and leather armor (defence 10)
			Guard coat = new Guard();
			coat.SetParam(mng, "GRD00000", -1);
			Guard leather = new Guard();
			leather.SetParam(mng, "GRD10000", 100);

			Assert.Equal(7f, DamageCalc.EnemyToPlayer(enemy, null, 1f));
			Assert.Equal(2f, DamageCalc.EnemyToPlayer(enemy, coat, 1f));
			Assert.Equal(1f, DamageCalc.EnemyToPlayer(enemy, leather, 1f));	// at least 1
			Assert.Equal(10f, DamageCalc.ProjectileToPlayer(bottle, null, 1f));
			Assert.Equal(5f, DamageCalc.ProjectileToPlayer(bottle, coat, 1f));
			Assert.Equal(4f, DamageCalc.ProjectileToPlayer(bottle, coat, 1.2f), 3);	// CORAL strengthens the guard
		}

		[Fact]
		public void DamageToAnEnemyGrowsWithTheGunAndTheSwordLengthensTheQte()
		{
			ItemDataManager mng = MainSystem();
			GameObject group = new GameObject("L1GpA");
			group.AddComponent<EnemyGroup>();
			EnemyController ec = Skeleton(group, "Ske", global::Skeleton.eColor.WHITE, 0f);
			group.GetComponent<EnemyGroup>().Active();
			Assert.Equal(55, ec.GetEnemy().HP);		// L1SKSWWH

			Gun shotgun = Equip(mng, "GUN20000", 0, 120);		// attack 25
			Gun unloaded = new Gun();
			unloaded.Initialize();
			Assert.Equal(25, DamageCalc.PlayerToEnemyGun(shotgun, 1f));
			Assert.Equal(1, DamageCalc.PlayerToEnemyGun(unloaded, 1f));	// at least 1
			int damage = DamageCalc.PlayerToEnemyGun(shotgun, 1.2f);		// AUBE
			Assert.Equal(30, damage);
			ec.gameObject.SendMessage("Damage", damage);					// as GunController hits it
			Assert.Equal(25, ec.GetEnemy().HP);
			Assert.Equal(Enemy.eStatus.DAMAGE, ec.GetEnemy().Status);

			// the sword gives the QTE its time: base + 0.1 s a point of attack, times CROWN
			Sword cutlass = new Sword();
			cutlass.SetParam(mng, "SWD10000", 100);				// attack 20
			Assert.Equal(6f, DamageCalc.PlayerToEnemySword(null, 6f, 1f));
			Assert.Equal(8f, DamageCalc.PlayerToEnemySword(cutlass, 6f, 1f), 3);
			Assert.Equal(9.6f, DamageCalc.PlayerToEnemySword(cutlass, 6f, 1.2f), 3);
		}

		[Fact]
		public void EnemyGroupAppearsPausesResumesAndGoesDown()
		{
			MainSystem();
			GameObject go = new GameObject("L1GpA");
			EnemyGroup group = go.AddComponent<EnemyGroup>();
			EnemyController first = Skeleton(go, "Ske0", global::Skeleton.eColor.DEFAULT, 0f);
			EnemyController late = Skeleton(go, "Ske1", global::Skeleton.eColor.DEFAULT, 0.5f);
			uint killed = ScoreManager.GetInstance().CountEnemy;
			int score = ScoreManager.GetInstance().TotalScore;
			Assert.False(group.IsActive());

			group.Active();
			Assert.True(group.IsActive());
			Assert.True(TestSupport.RunFrames(() => first.IsVisible, 10), "the enemy did not appear");
			Assert.False(late.IsVisible);			// still in its start delay

			group.EnemyPause();
			float act_time = first.GetEnemy().CurrentAct.time;
			for (int i = 0; i < 30; i++) Host.Step();
			Assert.Equal(act_time, first.GetEnemy().CurrentAct.time);
			Assert.False(late.IsVisible);			// the delay does not run while paused
			Assert.NotEmpty(first.GetEnemy().animation);	// its clips, stopped
			foreach (AnimationState state in first.GetEnemy().animation) Assert.Equal(0f, state.speed);

			group.EnemyResume();
			foreach (AnimationState state in first.GetEnemy().animation) Assert.Equal(1f, state.speed);
			Assert.True(TestSupport.RunFrames(() => late.IsVisible, 30), "the late enemy did not appear");
			Assert.True(first.GetEnemy().CurrentAct.time < act_time);
			Assert.True(group.IsEnemyActive());

			first.gameObject.SendMessage("Damage", 1000);
			Assert.True(group.IsActive());			// one still stands
			late.gameObject.SendMessage("Damage", 1000);
			Assert.False(group.IsActive());
			Assert.Equal(Enemy.eStatus.DOWN, late.GetEnemy().Status);
			Assert.True(TestSupport.RunFrames(() => !first.IsVisible && !late.IsVisible, 30), "the enemies did not go");
			Assert.False(group.IsEnemyActive());
			Assert.Equal(killed + 2, ScoreManager.GetInstance().CountEnemy);
			Assert.Equal(score + 200, ScoreManager.GetInstance().TotalScore);	// L1SKSWDF: 100 each
		}
	}
}
