/*
 * Reads and writes the local save files under Application.persistentDataPath: a shared common
 * file, a data file and a score file in a folder named after the user ID, and a debug file. Each
 * save copies current values from UserDataManager, GameDataManager, ScoreManager and
 * AchievementDataManager into an instance data object. It then puts that object and its path in
 * static fields for a static worker, which runs inline or on a new thread. Static saving flags
 * make a save return at once while a background save of the same kind is running. Loads read a
 * file back and push the values into those managers.
 */
using UnityEngine;
using System;

public class SaveDataManager
{
    /// <summary>
    /// 共通ファイル名
    /// </summary>
    private const string s_common_filename = "pirates_cmn.dat";

    /// <summary>
    /// ファイル名
    /// </summary>
    private const string s_filename = "pirates.dat";

    /// <summary>
    /// スコア保存用ファイル名
    /// </summary>
    private const string s_score_filename = "pirates_scr.dat";

    /// <summary>
    /// デバッグ情報保存用ファイル名
    /// </summary>
    private const string s_debug_filename = "pirates_debug.dat";

    /// <summary>
    /// 共通データファイルパス
    /// </summary>
    private static string s_common_data_path = null;

    /// <summary>
    /// データファイルパス
    /// </summary>
    private static string s_data_path = null;

    /// <summary>
    /// スコアデータファイルパス
    /// </summary>
    private static string s_score_data_path = null;

	/// <summary>
    /// シングルトンインスタンス作成
    /// </summary>
    static private SaveDataManager s_instance = new SaveDataManager();
    /// <summary>
    /// Made once by the static initializer, so all callers share one instance.
    /// </summary>
    static public SaveDataManager GetInstance() {
        return s_instance;
    }

    // シングルトンインスタンス生成
    private SaveDataManager() {
    }

	// 共通データ保存中フラグ
    private static bool s_is_common_data_saving = false;

	// 共通セーブデータ保存用データ
	private static CommonSaveData s_common_data_save = new CommonSaveData();

	// 共通セーブデータ
	private CommonSaveData m_common_data = new CommonSaveData();
	public CommonSaveData CommonData {
		get{ return m_common_data; }
	}

	// データ保存中フラグ
    private static bool s_is_data_saving = false;

	// セーブデータ保存用データ
	private static SaveData s_data_save = new SaveData();

	// セーブデータ
	private SaveData m_data = new SaveData();
    public SaveData Data {
        get { return m_data; }
    }

	// スコアデータ保存中フラグ
    private static bool s_is_score_data_saving = false;

	// スコアデータ保存用データ
	private static ScoreSaveData s_score_data_save = new ScoreSaveData();

	// スコアデータ
    private ScoreSaveData m_score_data = new ScoreSaveData();
    public ScoreSaveData ScoreData {
        get { return m_score_data; }
    }

	/// <summary>
	/// 共通データ保存
	/// </summary>
	public void SaveCommon(bool i_is_sync)
    {
		// すでに保存中なら抜ける
		if( s_is_common_data_saving == true ){
			// 何らかの理由で保存中に呼ばれた場合、無視する
			return;
		}

		CustomDebug.Log("[I] save common data start.");

		UserDataManager l_user_data_manager = UserDataManager.GetInstance();

		//共通セーブデータに必要な情報を格納する
		m_common_data.asset_bundle_version = l_user_data_manager.AssetBundleVersion;
		m_common_data.is_first_reqisted = GameDataManager.GetInstance().MembershipFlag;

        // The worker reads these static fields because a ThreadStart delegate takes no arguments.
        // They are set before either the synchronous or the threaded run starts.
        s_common_data_save = m_common_data;
        s_common_data_path = Application.persistentDataPath + "/" + s_common_filename;

		// The synchronous path never raises the flag. SaveCommonImpl clears it in both cases.
		if ( i_is_sync == true ){
            SaveCommonImpl();
		} else {
            //バックグラウンドスレッドで処理をする
            s_is_common_data_saving = true;
            System.Threading.Thread th = new System.Threading.Thread( new System.Threading.ThreadStart( SaveCommonImpl ) );
			th.Start();
		}
	}

	/// <summary>
	/// 共通データ保存
	/// </summary>
    private static void SaveCommonImpl()
    {
        // Write errors are swallowed and the flag is cleared afterwards, so a failed write does
        // not block the next save. The completion log is written even if the write failed.
        try
        {
            FileUtility.Write(s_common_data_save, s_common_data_path);
        }
        catch
        {
        }

        s_is_common_data_saving = false;

		CustomDebug.Log("[I] save common data complete. path:" + s_common_data_path);
    }

	/// <summary>
	/// 共通データ読み込み
	/// </summary>
    public bool LoadCommon()
    {
		CustomDebug.Log("[I] load common data start.");

		UserDataManager l_user_data_manager = UserDataManager.GetInstance();	

        //////////////////ここから下はローカルセーブ////////////
        //ファイルを開く
		string l_path = Application.persistentDataPath + "/" + s_common_filename;
        try
        {
            // On any read failure the method returns false before UserDataManager is touched, and
            // m_common_data keeps its old value. On success only the asset bundle version is
            // pushed back.
            m_common_data = (CommonSaveData)FileUtility.Read(l_path);
        }
        catch( Exception )
        {
            return false;
        }
        //////////////////ここまでがローカルセーブ//////////////

        l_user_data_manager.AssetBundleVersion = m_common_data.asset_bundle_version;

		CustomDebug.Log("[I] load common data complete. path:" + l_path);

        return true;
    }

    /// <summary>
    /// データ保存
    /// </summary>
    /// <param name="i_is_sync"></param>
    public void Save(bool i_is_sync)
    {
        // すでに保存中なら抜ける
        if (s_is_data_saving == true)
        {
            // 何らかの理由で保存中に呼ばれた場合、無視する
            return;
        }

		CustomDebug.Log("[I] save data start.");

        // セーブデータ準備開始

        UserDataManager l_user_data_manager = UserDataManager.GetInstance();

        // Only the registration flag and the mobile ID are refreshed here. Other SaveData fields
        // keep whatever values they already hold.
        m_data.is_registed = l_user_data_manager.IsRegisted;

        m_data.mobile_id = l_user_data_manager.MobileID;

        // セーブデータ準備終了

        s_data_save = m_data;
		// The file sits in a folder named after UserDataManager.UserID, so each user has a
		// separate save.
		s_data_path = Application.persistentDataPath + "/" + l_user_data_manager.UserID + "/" + s_filename;

        if (i_is_sync == true)
        {
			SaveImpl();
        }
        else
        {
            //バックグラウンドスレッドで処理をする
            s_is_data_saving = true;
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(SaveImpl));
            th.Start();
        }
    }

    /// <summary>
    /// データ保存
    /// </summary>
    private static void SaveImpl()
    {
        // As in SaveCommonImpl, a failure is ignored and the flag is still cleared.
        try
        {
            FileUtility.Write(s_data_save, s_data_path);
        }
        catch
        {
        }

        s_is_data_saving = false;

		CustomDebug.Log("[I] save data complete. path:" + s_data_path);
    }

    /// <summary>
    /// データ読み込み
    /// </summary>
    public bool Load()
    {
		CustomDebug.Log("[I] load data start.");

        UserDataManager l_user_data_manager = UserDataManager.GetInstance();
 
	//////////////////ここから下はローカルセーブ////////////

		//ファイルを開く
		string l_path = Application.persistentDataPath + "/" + l_user_data_manager.UserID + "/" + s_filename;
        try
        {
            // A missing or unreadable file returns false and leaves UserDataManager unchanged.
            m_data = (SaveData)FileUtility.Read(l_path);
        }
        catch ( Exception )
        {
            return false;
        }
        //////////////////ここまでがローカルセーブ//////////////

        l_user_data_manager.IsRegisted = m_data.is_registed;

		l_user_data_manager.MobileID = m_data.mobile_id;

		CustomDebug.Log("[I] load data complete. path:" + l_path );

        return true;
	}

	/// <summary>
	/// データ存在チェック
    /// 合ったらtrue
	/// </summary>
	public bool IsExist(string i_user_name)
	{
		//ファイルを開く
		string l_path = Application.persistentDataPath + "/" + i_user_name + "/" + s_filename;
		try
		{
            // The file counts as existing only if it can be read and cast to SaveData. An
            // unreadable file reports false, just like a missing one.
            SaveData l_test = (SaveData)FileUtility.Read(l_path);
		}
		catch ( Exception )
		{
			return false;
		}

        return true;
    }

    /// <summary>
    /// Lets callers poll until the background write started by SaveScore has finished.
    /// </summary>
    public bool IsSavingScore() {
        return s_is_score_data_saving;
    }


    /// <summary>
    /// スコアデータ保存
    /// </summary>
    public void SaveScore()
    {
        // すでに保存中なら抜ける
        if (s_is_score_data_saving == true)
        {
            // 何らかの理由で保存中に呼ばれた場合、無視する
            return;
        }

		// Unlike the other saves, the score save always runs on a background thread.
		CustomDebug.Log("[I] save scoredata start.");

        UserDataManager l_user_data_manager = UserDataManager.GetInstance();

        ScoreManager l_score_manager = ScoreManager.GetInstance();

        // スコアデータ準備開始

        //スコア関連
        //ユーザ情報
        m_score_data.guildId = l_user_data_manager.GuildID;
        //ステージ共通
        m_score_data.stageId = (uint)l_score_manager.StageNum;
        // These int values are cast to uint without a range check, so a negative value would wrap
        // to a large number. LoadScore casts them back to int.
        m_score_data.areaId = (uint)l_score_manager.AreaNum;
        m_score_data.level = (uint)l_score_manager.StageLevel;
        m_score_data.clearTime = (uint)l_score_manager.ClearTime;
		m_score_data.clearTimeServer = (uint)l_score_manager.ClearTimeServer;
        m_score_data.BombUseCount   = GameDataManager.GetInstance().BombUseCount;
        m_score_data.HelperUseCount = GameDataManager.GetInstance().HelperUseCount;
        m_score_data.HelperID       = GameDataManager.GetInstance().HelperID;

        //獲得アイテム
        m_score_data.winGM                 = (uint)l_score_manager.GameMoney;
        m_score_data.winExp                = (uint)l_score_manager.Experience;
        m_score_data.winGuildPoint         = (uint)l_score_manager.GuildPoint;
        // Item slots 1 to 7 are saved under named fields and restored to the same slots by
        // LoadScore.
        m_score_data.winTreasureGold       = (uint)l_score_manager.GetItem( 1 );
        m_score_data.winTreasureSilver     = (uint)l_score_manager.GetItem( 2 );
        m_score_data.winTreasureCopper     = (uint)l_score_manager.GetItem( 3 );
        m_score_data.winKeyGold            = (uint)l_score_manager.GetItem( 4 );
        m_score_data.winKeySilver          = (uint)l_score_manager.GetItem( 5 );
        m_score_data.winKeyCopper          = (uint)l_score_manager.GetItem( 6 );
        m_score_data.winTreasureMap        = (uint)l_score_manager.GetItem( 7 );
        //合計スコア
        m_score_data.total_score           = (uint)l_score_manager.TotalScore;
        // Boss HP values are looked up for the current StageNum.
        m_score_data.boss_hp               = l_score_manager.GetBossHp(l_score_manager.StageNum);
        m_score_data.boss_max              = l_score_manager.GetBossMaxHp(l_score_manager.StageNum);
        m_score_data.boss_first            = l_score_manager.GetBossFirstHp(l_score_manager.StageNum);

        m_score_data.is_raid_boss          = l_score_manager.NextRaidBoss;
        m_score_data.equip_data            = GameDataManager.GetInstance().EquipData;
        m_score_data.achieve_data          = AchievementDataManager.GetInstance().AchieveData;

		m_score_data.stage_boss_battle_id  = l_score_manager.BattleStageBossID;
		m_score_data.stage_boss_battle_stage = l_score_manager.BattleStageBossStage;
		m_score_data.stage_boss_battle_time = l_score_manager.BattleStageBossTime;
		m_score_data.battle_raid_boss_id = l_score_manager.BattleStageRaidBossID;
		m_score_data.battle_raid_boss_max_hp = l_score_manager.BattleStageRaidBossMaxHP;

        // スコアデータ準備終了

        s_score_data_save = m_score_data;
        // When equipment data exists, the snapshot gets a Clone of it before the worker thread
        // starts.
        if (m_score_data.equip_data != null) {
            s_score_data_save.equip_data = m_score_data.equip_data.Clone();
        }

        //バックグラウンドスレッドで処理をする
        s_is_score_data_saving = true;

		// The flag is raised before the thread starts, so a second SaveScore call returns at the
		// guard.
		s_score_data_path = Application.persistentDataPath + "/" + l_user_data_manager.UserID + "/" + s_score_filename;
        System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(SaveScoreImpl));
        th.Start();
    }

	/// <summary>
	/// スコアデータ保存
    /// </summary>
    private static void SaveScoreImpl()
    {
        try
        {
            FileUtility.Write(s_score_data_save, s_score_data_path);
        }
        catch
        {
			// 中断
        }

        s_is_score_data_saving = false;

		CustomDebug.Log("[I] save scoredata complete. path:" + s_score_data_path );
    }

	/// <summary>
	/// データ読み込み
    /// </summary>
    public void LoadScore()
    {
		CustomDebug.Log("[I] load scoredata start.");

        UserDataManager l_user_data_manager = UserDataManager.GetInstance();

        ScoreManager l_score_manager = ScoreManager.GetInstance();

		//ファイルを開く
		string l_path = Application.persistentDataPath + "/" + UserDataManager.GetInstance().UserID + "/" + s_score_filename;
        try
        {
            // Read errors are rethrown to the caller, unlike Load and LoadCommon, which return
            // false. Nothing is restored when this fails.
            m_score_data = (ScoreSaveData)FileUtility.Read(l_path);
        }
        catch ( Exception )
        {
            throw;
        }

        //スコア関連
        //ユーザ情報
        l_user_data_manager.GuildID = m_score_data.guildId;

        //ステージ共通
        l_score_manager.StageNum = (int)m_score_data.stageId;
        l_score_manager.AreaNum = (int)m_score_data.areaId;
        l_score_manager.StageLevel = (int)m_score_data.level;
        l_score_manager.ClearTime = (int)m_score_data.clearTime;
		l_score_manager.ClearTimeServer = (int)m_score_data.clearTimeServer;

        GameDataManager.GetInstance().BombUseCount   = m_score_data.BombUseCount;
        GameDataManager.GetInstance().HelperUseCount = m_score_data.HelperUseCount;
        GameDataManager.GetInstance().HelperID       = m_score_data.HelperID;
        //獲得アイテム
        l_score_manager.GameMoney = (int)m_score_data.winGM;
        l_score_manager.Experience = (int)m_score_data.winExp;
        l_score_manager.GuildPoint = (int)m_score_data.winGuildPoint;
        l_score_manager.SetItem( 1, (int)m_score_data.winTreasureGold );
        l_score_manager.SetItem( 2, (int)m_score_data.winTreasureSilver );
        l_score_manager.SetItem( 3, (int)m_score_data.winTreasureCopper );
        l_score_manager.SetItem( 4, (int)m_score_data.winKeyGold );
        l_score_manager.SetItem( 5, (int)m_score_data.winKeySilver );
        l_score_manager.SetItem( 6, (int)m_score_data.winKeyCopper );
        l_score_manager.SetItem( 7, (int)m_score_data.winTreasureMap );
        //合計スコア
        l_score_manager.TotalScore = (int)m_score_data.total_score;
        // These boss HP setters are keyed by StageNum, which is restored above, so StageNum must
        // be assigned before these calls.
        l_score_manager.SetBossHp(l_score_manager.StageNum, m_score_data.boss_hp);
        l_score_manager.SetBossMaxHp(l_score_manager.StageNum, m_score_data.boss_max);
        l_score_manager.SetBossFistHp(l_score_manager.StageNum, m_score_data.boss_first);

        l_score_manager.NextRaidBoss   = m_score_data.is_raid_boss;
        GameDataManager.GetInstance().EquipData = m_score_data.equip_data;
        AchievementDataManager.GetInstance().AchieveData = m_score_data.achieve_data;

		l_score_manager.BattleStageBossID = m_score_data.stage_boss_battle_id;
		l_score_manager.BattleStageBossStage = m_score_data.stage_boss_battle_stage;
		l_score_manager.BattleStageBossTime = m_score_data.stage_boss_battle_time;
		l_score_manager.BattleStageRaidBossID = m_score_data.battle_raid_boss_id;
		l_score_manager.BattleStageRaidBossMaxHP = m_score_data.battle_raid_boss_max_hp;

		CustomDebug.Log("[I] load scoredata complete. path:" + l_path);
    }

	/// <summary>
    /// スコアデータ削除
    /// </summary>
    public void DeleteScore()
    {
		CustomDebug.Log("[I] delete scoredata start.");

		//ファイルを開く
		string l_path = Application.persistentDataPath + "/" + UserDataManager.GetInstance().UserID + "/" + s_score_filename;
        try
        {
            // Delete errors are rethrown to the caller.
            FileUtility.Delete(l_path);
        }
        catch ( Exception )
        {
            throw;
        }

		CustomDebug.Log("[I] delete scoredata complete. path:" + l_path);
    }

    /// <summary>
    /// デバッグデータ保存
    /// </summary>
    public void SaveDebug()
    {
		CustomDebug.Log("[I] save debugdata start.");

		GameDataManager.debugData l_debug_data = GameDataManager.GetInstance().DebugData;
		// The debug file is shared by all users and sits directly under persistentDataPath.
		string l_path = Application.persistentDataPath + "/" + s_debug_filename;
        try
        {
            // Runs on the calling thread with no saving flag, and write errors are ignored.
            FileUtility.Write(l_debug_data, l_path);
        }
        catch
        {
        }

		CustomDebug.Log("[I] save debugdata complete. path:" + l_path);
    }

    /// <summary>
    /// デバッグデータ読み込み
    /// </summary>
    public void LoadDebug()
    {
		CustomDebug.Log("[I] load debugdata start.");

		string l_path = Application.persistentDataPath + "/" + s_debug_filename;
        try
        {
            // A failed read leaves DebugData unchanged and still logs completion.
            GameDataManager.GetInstance().DebugData = (GameDataManager.debugData)FileUtility.Read(l_path);
        }
        catch
        {
        }

		CustomDebug.Log("[I] load debugdata complete. path:" + l_path);
    }
}
