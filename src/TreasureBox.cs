/*
 * Runs a breakable treasure box. A break counts the box and sets the rank-S achievement for a gold
 * box. It grants an item by type, may show the tutorial end arrow, and spawns an effect scaled
 * like the box. The local b_broken stays false, so the box is always destroyed at the end of
 * OnStateBreak.
 */
using UnityEngine;

public class TreasureBox : Oso
{
	public GameObject m_broken_eff_prefab; //破壊エフェクト
	private bool m_b_broken; //破壊されたフラグ
	private eType m_type = eType.NONE; //宝箱のタイプ
	

	/// <summary>
	/// NONE is -1, so the default branch of the switch catches both NONE and NUM.
	/// </summary>
	public enum eType
	{
		NONE = -1,
		GOLD = 0,
		SILVER,
		BRONZE,
		NUM
	};

	public eType Type
	{
		get {return m_type;}
		set {m_type = value;}
	}


	// Use this for initialization
	void Awake ()
	{
		enabled = false;
	}

	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		//----破壊されている場合は、エフェクトが破壊されるまで待つ
		if(m_b_broken)
		{
			bool b_broken = true;
			
			if(b_broken){
				Destroy (gameObject);
			}
		}
	}

	public override void OnStateBreak()
	{
		bool b_broken = false;

		ScoreManager score = ScoreManager.GetInstance();
		Game2DController game2DC = GameObject.Find ("GameSystem").GetComponent<Game2DController>();

		
		//========================================.
		// [M訓練]第４幕:宝箱を入手訓練.
		//========================================.
		score.CountTreasure ++;										// 宝箱を入手訓練用カウントを増やす.
		// The flag is set only when not already set, so repeat gold boxes leave it unchanged.
		if (m_type == eType.GOLD ) {									// ゴールド鍵箱を入手した場合.
			// アチーブメント.
			// ゴールド宝箱を入手したフラグ成立.
			AchievementDataManager achievementData_mgr = AchievementDataManager.GetInstance();
			bool is_get_Flag = achievementData_mgr.GetClearAchievement(
				AchievementDataManager.eAcievementFlag.GET_TREASURE_RANK_S );
			if (! is_get_Flag ) {
				achievementData_mgr.SetClearAchievement(
				AchievementDataManager.eAcievementFlag.GET_TREASURE_RANK_S, true );
			}
		}

		
		//----宝箱の種類ごとに加算データを売る
		switch (m_type)
		{
		case eType.GOLD:
			{
				score.SetItem(1, 1);//アイテム情報の設定
				game2DC.GetItem(ScoreManager.eItem.GOLD_BOX); //鍵無条件でゲットの処理
				break;
			}
		case eType.SILVER: 
			{
				score.SetItem(2, 1);//アイテム情報の設定
				game2DC.GetItem(ScoreManager.eItem.SILVER_BOX); //鍵無条件でゲットの処理
				break;
			}
		case eType.BRONZE:
			{
				score.SetItem(3, 1);//アイテム情報の設定
				game2DC.GetItem(ScoreManager.eItem.BRONZE_BOX); //鍵無条件でゲットの処理
				break;
			}
		// Reached for NONE, the default type, so an unset box still counts and spawns its effect.
		default:
			CustomDebug.Log("[W] TreasureBox: invalid type.");
			break;
		}

		// Fetches StageSceneController from the same GameSystem object only during the intro
		// tutorial stage.
		if(score.TutorialStateAdvance == ScoreManager.eTutorialStateAdvance.Intro)
		{
			StageSceneController game2DC2 = GameObject.Find ("GameSystem").GetComponent<StageSceneController>();
			game2DC2.DispEndTutorialArrow();
		}

		//----エフェクトの発生
		if(m_broken_eff_prefab != null)
		{
			GameObject broken_eff = Object.Instantiate(m_broken_eff_prefab, transform.position, transform.rotation) as GameObject;
			if(broken_eff != null)
			{
				AutoDestructParticleSystemObject[] aspso = broken_eff.GetComponentsInChildren<AutoDestructParticleSystemObject>();
				if(aspso == null || aspso.Length <= 0)
				{
					broken_eff.AddComponent<AutoDestructParticleSystemObject>();
				}
				
				// Matches the box's world scale; rotation and position come from Instantiate.
				broken_eff.transform.localScale = transform.lossyScale;
			}
		}
		
		//----リーフボールが生成された場合は、それができあがるまで待つ、そうじゃない場合は即死
		if(b_broken)
		{
			this.m_b_broken = true;
			enabled = true;
		}
		else {
			Destroy(gameObject);
		}
	}
}
