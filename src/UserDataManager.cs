/*
 * Holds the player's profile, currencies and per-stage clear ranks for the whole session. Most
 * fields are static, so their values are shared by every instance and survive scene loads. Awake
 * keeps one persistent instance, and only that instance runs Initialize, which sets defaults once
 * and builds a clear-rank table of STAGE_NUM by AREA_NUM by LEVEL_NUM entries. The clear-rank
 * methods bounds-check every index and treat NONE as not cleared. Unlock checks are derived from
 * neighbouring entries, and the new-record methods turn rank gains into a bonus amount from a
 * per-rank table.
 */
using UnityEngine;

// ユーザーデータクラス
public class UserDataManager : MonoBehaviour
{
    //! 武器の入手情報
    public enum eHaveStatus{
        NONE = 0,	// 未取得
        HAVE		// 取得済み
    }

    //! クリア状態
    public enum eClearStatus{
        /// <summary>
        /// Ranks rise with their value, from RANK_D at 0 to RANK_S at 4, and NONE is 5, above every
        /// rank. Any comparison must therefore handle NONE on its own, as SetClearStatus and
        /// IsClearInRank do.
        /// </summary>
        RANK_D = 0,
        RANK_C,
        RANK_B,
        RANK_A,
        RANK_S,
        NONE
    };
    
    //! クリア状態（サーバー送りデータ）
    public enum eClearStatusServer{
        /// <summary>
        /// The server order puts NONE at 0 and moves each rank up by one; ChangeSendData and
        /// ConvertClearRank translate between this order and eClearStatus.
        /// </summary>
        NONE = 0,
        RANK_D,
        RANK_C,
        RANK_B,
        RANK_A,
        RANK_S
    };

    // ステージ数
    public const int STAGE_NUM = 4;
    // エリア数
    public const int AREA_NUM = 5;
    // 難易度数
    public const int LEVEL_NUM = 3;
    // ノーマルリザルトに加算するRMのスコアレベル
    public const int NEW_RECORD_RM_RANK_D = 2;
    /// <summary>
    /// Together with RANK_D above, these per-rank bonus amounts are copied into m_new_record_rm by
    /// InitializeData, each at the index of its matching rank.
    /// </summary>
    public const int NEW_RECORD_RM_RANK_C = 3;
    public const int NEW_RECORD_RM_RANK_B = 5;
    public const int NEW_RECORD_RM_RANK_A = 15;
    public const int NEW_RECORD_RM_RANK_S = 25;
    // 武器装備スロット最大数
    public const int GUN_SLOT_MAX = 3;
    // 爆弾最大数
    public const int BOMB_MAX = 3;

    // instance
    private static UserDataManager s_instance = null;
    // ユーザデータ初期化済みフラグ
    private static bool m_is_initialize = false;
    // ユーザーレベル
    private static int m_level = 0;
    // 獲得済み累積経験値総数
    private static int m_exp_total = 0;
    // 次のレベルアップまでに必要な経験値総数
    private static int m_exp_next = 0;
    // 次のレベルアップまでに必要な残り経験値
    private static int m_exp_now = 0;
    // ゲーム内通貨
    private static int m_game_money = 0;
    // ゲーム内有料コスト
    private static int m_real_money = 0;
    // 砂時計
    private static int m_sandglass_num = 0;
    // ユーザーネーム
    private static string m_user_name;
    // Avatar URL
    private string m_avatar_thumbnail_url = Gaia.GetAvatarThumbnailURL();
    // モバイルID
    private static uint m_mobile_id = 0;
    // ギルドID
    private static uint m_guild_id = 0;
    // ユーザーIDの保持
    private static string m_user_id = string.Empty;
    // ユーザー登録済みフラグ
    private bool m_is_registed;

    // クリア状況
    private static eClearStatus[,,] m_clear_status = null;
    
    // NEW_RECORD ボーナスのRMスコア数
    private static int[] m_new_record_rm = null;

    // アセットバンドルバージョン
    private string m_asset_bundle_version = "0.0.0";

    //! コンストラクタ
    public UserDataManager()
    {
    }

    /*! 初期化
        <pre>
            Unity初期化処理。最初に実行されます。
        </pre>
        @param  none
        @retval none
    */
    void Awake()
    {
        // インスタンスが無い場合
        if( s_instance == null )
        {
            // 自分をインスタンスにする
            s_instance = this;
            // シーン遷移で死なないようにする
            DontDestroyOnLoad(gameObject);
        }
        // 別のインスタンスが既にある場合
        else if( this != s_instance )
        {
            // 削除する
            Destroy (gameObject);
            // Returning here stops the duplicate from running Initialize, which keeps the shared
            // static data from being reset.
            return ;
        }

        // 初期化
        Initialize();
    }

    /*! インスタンスの取得
        @param	none
        @retval	インスタンス
    */
    public static UserDataManager GetInstance()
    {
        return s_instance;
    }

    //! アクセッサ
    //@{
    // 初期化済みフラグの取得
    public bool IsInitialize
    {
        get { return m_is_initialize; }
        // The flag is static, so once any instance has initialized, later Initialize calls on any
        // instance return early.
        private set { m_is_initialize = value; }
    }

    // レベルの取得
    public int Level
    {
        get { return m_level; }
        set { m_level = value; }
    }

    // 獲得累積経験値総数の取得
    public int ExpTotal
    {
        get { return m_exp_total; }
        set { m_exp_total = value; }
    }

    // 次のレベルまでの必要経験値総数取得
    public int ExpNext
    {
        get { return m_exp_next; }
        set { m_exp_next = value; }
    }

    // 次のレベルまでの必要経験値取得
    public int ExpNow
    {
        get { return m_exp_now; }
        set { m_exp_now = value; }
    }

    // 所持ゲーム内通貨GemGoldの取得
    public int GameMoney
    {
        get { return m_game_money; }
        set { m_game_money = value; }
    }

    // 所持ゲーム内有料通貨RealMonyの取得
    public int RealMoney
    {
        get { return m_real_money; }
        set { m_real_money = value; }
    }

    // 砂時計の取得
    public int Sandglass
    {
        get { return m_sandglass_num; }
        set { m_sandglass_num = value; }
    }

    // ユーザーIDの取得
    public string UserID
    {
        get { return m_user_id; }
        set { m_user_id = value; }
    }

    // ユーザーネームの取得
    public string UserName
    {
        get { return m_user_name; }
        set { m_user_name = value; }
    }

    // モバイルID
    public uint MobileID
    {
        get { return m_mobile_id; }
        set { m_mobile_id = value; }
    }

    // ギルドID
    public uint GuildID
    {
        get { return m_guild_id; }
        set { m_guild_id = value; }
    }

    // AvatarThumbnailUrl
    public string AvatarThumbnailUrl
    {
        get { return m_avatar_thumbnail_url; }
        set { m_avatar_thumbnail_url = value; }
    }
    
    // 登録済みフラグ
    public bool IsRegisted
    {
        get { return m_is_registed; }
        set { m_is_registed = value; }
    }

    // アセットバンドルバージョン
    public string AssetBundleVersion
    {
        get { return m_asset_bundle_version; }
        set { m_asset_bundle_version = value; }
    }
    //@}

    /**
     * クリア状態の設定
     *
     * @param	i_stage		ステージ指定( 0 〜 STAGE_NUM-1 )
     * @param	i_area		エリア( 0 〜 AREA_NUM-1 )
     * @param	i_level		難易度( 0 〜 LEVEL_NUM-1 )
     * @param	i_status	クリア状態
     */
    public void SetClearStatus(int i_stage, int i_area, int i_level, eClearStatus i_status)
    {
        // パラメータのbound check
        if( i_stage < 0 || STAGE_NUM <= i_stage ){ return; }
        if( i_area < 0  || AREA_NUM <= i_area ){ return; }
        if( i_level < 0 || LEVEL_NUM <= i_level ){ return; }
        // NONE is skipped because it compares above every rank and would otherwise overwrite a
        // stored result.
        if( i_status != eClearStatus.NONE ){
            // 現在の値よりも評価が高い場合、または現在の値が評価無しなら値を書き換える
            if( m_clear_status[i_stage, i_area, i_level] < i_status
                || m_clear_status[i_stage, i_area, i_level] == eClearStatus.NONE
            ){
                // Only the best result is kept. With RANK_B stored, RANK_C is ignored and RANK_A
                // replaces it, while an entry that is still NONE takes any rank.
                m_clear_status[i_stage, i_area, i_level] = i_status;
            }
        }
    }

    /**
     * クリア状態の取得
     *
     * @param	i_stage		ステージ指定( 0 〜 STAGE_NUM-1 )
     * @param	i_area		エリア( 0 〜 AREA_NUM-1 )
     * @param	i_level		難易度( 0 〜 LEVEL_NUM-1 )
     * @return	クリア状態
     */
    public eClearStatus GetClearStatus(int i_stage, int i_area, int i_level)
    {
        // パラメータのbound check
        if( i_stage < 0 || STAGE_NUM <= i_stage ){ return eClearStatus.NONE; }
        if( i_area < 0  || AREA_NUM <= i_area ){ return eClearStatus.NONE; }
        if( i_level < 0 || LEVEL_NUM <= i_level ){ return eClearStatus.NONE; }
 
        // Out-of-range indices return NONE, the same as an uncleared entry, so callers cannot tell
        // the two apart.
        return m_clear_status[i_stage, i_area, i_level];
    }

    /**
     * 現在エリアでクリア状態か確認する
     * 難易度問わず一度でもクリアしていればクリアしたと判断する
     *
     * @param	i_stage		ステージ指定( 0 〜 STAGE_NUM-1 )
     * @param	i_area		エリア( 0 〜 AREA_NUM-1 )
     * @return	true:クリア済み false:クリア未達成
     */
    public bool IsClear(int i_stage, int i_area)
    {
        // パラメータのbound check
        if( i_stage < 0 || STAGE_NUM <= i_stage ){ return false; }
        if( i_area < 0  || AREA_NUM <= i_area ){ return false; }

        // An area counts as cleared when any of its difficulties holds a rank.
        for(int level=0;level<LEVEL_NUM;++level){
            if(m_clear_status[i_stage,i_area,level] != eClearStatus.NONE){
                return true;
            }
        }
        return false;
    }

    /**
     * 現在エリアで指定ランク以上獲得しているか確認する
     *
     * @param	i_stage		ステージ指定( 0 〜 STAGE_NUM-1 )
     * @param	i_area		エリア( 0 〜 AREA_NUM-1 )
     * @param	i_level		難易度( 0 〜 LEVEL_NUM-1 )
     * @return	true:指定ランク以上獲得済み false:クリア条件未達成
     */
    public bool IsClearInRank(int i_stage, int i_area, int i_level, eClearStatus i_rank)
    {
        // パラメータのbound check
        if( i_stage < 0 || STAGE_NUM <= i_stage ){ return false; }
        if( i_area < 0  || AREA_NUM <= i_area ){ return false; }
        if( i_level < 0 || LEVEL_NUM <= i_level ){ return false; }

        // This check is needed because NONE (5) would otherwise pass the >= test against every
        // rank.
        if( m_clear_status [i_stage, i_area, i_level] == eClearStatus.NONE){
            return false;
        }
        
        if(m_clear_status [i_stage, i_area, i_level] >= i_rank){
            return true;
        }
        return false;
    }

    /**
     * 指定エリアが解放されているか確認
     * 最初のエリアは必ず解放されています。
     *
     * @param	i_stage		ステージ指定( 0 〜 STAGE_NUM-1 )
     * @param	i_area		エリア( 0 〜 AREA_NUM-1 )
     * @return	true:解放 false:ロック中
     */
    public bool IsUnlockArea(int i_stage, int i_area)
    {
        // パラメータのbound check
        if( i_stage < 0 || STAGE_NUM <= i_stage ){ return false; }
        if( i_area < 0  || AREA_NUM <= i_area ){ return false; }

        // 最初のエリアはアンロック状態
        if( i_area == 0 ){ return true; }

        // 一つ前のエリアのクリア状態で決まる
        int pre_area = i_area - 1;
        // Area 0 is always open, and area n opens once area n-1 is cleared at any difficulty; for
        // example, area 2 unlocks once area 1 has a rank on level 0, 1 or 2.
        return IsClear(i_stage, pre_area);
    }

    /**
     * 指定エリア、難易度が解放されているか確認
     * 最初の難易度は必ず解放されています。
     *
     * @param	i_stage		ステージ指定( 0 〜 STAGE_NUM-1 )
     * @param	i_area		エリア( 0 〜 AREA_NUM-1 )
     * @param	i_level		難易度( 0 〜 LEVEL_NUM-1 )
     * @return	true:解放 false:ロック中
     */
    public bool IsUnlockLevel(int i_stage, int i_area, int i_level)
    {
        // パラメータのbound check
        if( i_stage < 0 || STAGE_NUM <= i_stage ){ return false; }
        if( i_area < 0 || AREA_NUM <= i_area ){ return false; }
        if( i_level < 0 || LEVEL_NUM <= i_level ){ return false; }

        // 最初の難易度は常にアンロック状態
        if( i_level == 0 ){ return true; }

        // For area 0 above level 0, the player must be a member and must have cleared area index 4
        // on the previous difficulty; with AREA_NUM at 5, index 4 is the last area.
        if(i_area == 0){
            // 会員のみに許可する
            if(GameDataManager.GetInstance().MembershipFlag == false){
                return false;
            }

            {
                // 一つ前の難易度の最終エリアのクリア状態でアンロック状態を決定
                int pre_level = i_level - 1;
                if(m_clear_status[i_stage, 4, pre_level] == eClearStatus.NONE){
                    return false;
                }
            }
        }

        // For later areas, only the previous area on the same difficulty decides; membership is
        // not checked on this path.
        if(i_area != 0){
            // 一つ前のエリアのクリア状態でアンロック状態を決定
            int pre_area = i_area - 1;
            if(m_clear_status[i_stage, pre_area, i_level] == eClearStatus.NONE){
                return false;
            }
        }
        return true;
    }

    /**
     * クリアランク値からクリアステータスを変換する
     *
     * @param	i_rank	クリアランク
     * @return	クリアステータス
     */
    public static eClearStatus ConvertClearRank(int i_rank)
    {
        // Maps the server numbering (0 for none, 1 to 5 for D to S) onto eClearStatus; any other
        // value also gives NONE.
        if(i_rank == 0){ return eClearStatus.NONE;}
        else if(i_rank == 1){ return eClearStatus.RANK_D;}
        else if(i_rank == 2){ return eClearStatus.RANK_C;}
        else if(i_rank == 3){ return eClearStatus.RANK_B;}
        else if(i_rank == 4){ return eClearStatus.RANK_A;}
        else if(i_rank == 5){ return eClearStatus.RANK_S;}
        return eClearStatus.NONE;
    }

    //! レベルアップまでの増分割合を返す
    public float GetNextLevelRate()
    {
        // A zero divisor would make the float division give infinity or NaN, so 0 is returned
        // instead.
        if(m_exp_next == 0)
        {return 0.0f;}
        
        float total = (float)m_exp_total;
        float next = (float)m_exp_next;
        // The rate is total experience divided by the next-level total; for example, 50 and 200
        // give 0.25.
        float rate = total/next;
        CustomDebug.Log("total:" + m_exp_total + " next:" + m_exp_next + " now:" + m_exp_now + " rate:" + rate);
        return rate;
    }

    /*! ユーザーデータクラス初期化
        <pre>
            Unity初期化処理。最初に一度だけ実行されます。
        </pre>
        @param	none
        @retval	none
    */
    public void Initialize()
    {
        // 既に初期化済みの場合は、そのままreturnする
        if (true == IsInitialize){
            return;
        }

        // The flag is set before the defaults load, so any re-entry returns early.
        IsInitialize = true;

        // ユーザーデータの初期化
        InitializeData();
    }

    /*! ユーザーデータの初期化
        @param	none
        @retval	none
    */
    private void InitializeData()
    {
        // ユーザーレベルの初期化
        m_level = 1;
        // 獲得済み累積経験値総数の初期化
        m_exp_total = 0;
        // 次のレベルアップまでに必要な経験値総数の初期化

        m_exp_next = 0;
        // 次のレベルアップまでに必要な残り経験値の初期化
        m_exp_now = 0;
        // 所持ゲーム内通貨GemGoldの初期化
        m_game_money = 0;
        // 所持ゲーム内有料通貨RealMonyの初期化
        m_real_money = 0;
        // 砂時計の初期化
        m_sandglass_num = 0;
        // ユーザーネームの初期化
        m_user_name = string.Empty;

        // クリア状態の配列作成
        m_clear_status = new eClearStatus[STAGE_NUM,AREA_NUM,LEVEL_NUM];
        // A new enum array is filled with 0, which is RANK_D, so it must be reset to NONE before
        // any lookup.
        ResetClearFlag();

        // NEW_RECORDボーナスのスコア設定(スコアレベル連動)
        {
            // The table has one slot per rank, five entries indexed RANK_D through RANK_S, and no
            // slot for NONE.
            int num = (int)eClearStatus.NONE;
            m_new_record_rm = new int[num];
            m_new_record_rm[(int)eClearStatus.RANK_D] = NEW_RECORD_RM_RANK_D;
            m_new_record_rm[(int)eClearStatus.RANK_C] = NEW_RECORD_RM_RANK_C;
            m_new_record_rm[(int)eClearStatus.RANK_B] = NEW_RECORD_RM_RANK_B;
            m_new_record_rm[(int)eClearStatus.RANK_A] = NEW_RECORD_RM_RANK_A;
            m_new_record_rm[(int)eClearStatus.RANK_S] = NEW_RECORD_RM_RANK_S;
        }
    }

    //! 獲得情報の初期化
    public void ResetClearFlag()
    {
        for(int i = 0;i < STAGE_NUM;i++){
            for(int j = 0;j < AREA_NUM;j++){
                for(int k = 0;k < LEVEL_NUM;k++){
                    m_clear_status[i,j,k] = eClearStatus.NONE;
                }
            }
        }
    }

    //! サーバー用に値を修正する
    public static eClearStatusServer ChangeSendData(eClearStatus i_status)
    {
        // Each rank maps to the server value one higher, and the default covers values outside the
        // enum.
        eClearStatusServer r = eClearStatusServer.NONE;
        if(i_status == eClearStatus.NONE){
            r = eClearStatusServer.NONE;
        }else if(i_status == eClearStatus.RANK_D){
            r = eClearStatusServer.RANK_D;
        }else if(i_status == eClearStatus.RANK_C){
            r = eClearStatusServer.RANK_C;
        }else if(i_status == eClearStatus.RANK_B){
            r = eClearStatusServer.RANK_B;
        }else if(i_status == eClearStatus.RANK_A){
            r = eClearStatusServer.RANK_A;
        }else if(i_status == eClearStatus.RANK_S){
            r = eClearStatusServer.RANK_S;
        }
        return r;
    }

    //! ノーマルリザルトに加算するRMのスコアを算出
    public int GetNewRecordRM(eClearStatus i_status_old, eClearStatus i_status_new)
    {
        // 現在クリアしていない場合は加算しない
        if(i_status_new == eClearStatus.NONE){ return 0; }

        // ２回目以降のクリアで同等以下のグレードなら加算しない
        if(i_status_old != eClearStatus.NONE && i_status_new <= i_status_old){ return 0; }

        // スコアレベル上昇幅分加算する
        // スコアレベル配列はグレードと同じ添え字に設定してある
        int num_rm = 0;
        // The sum starts one rank above the old result, or at RANK_D when there was none, and runs
        // through the new rank, so each newly reached rank pays once. Old RANK_C with new RANK_A
        // adds RANK_B and RANK_A, giving 5 + 15 = 20, and a first clear at RANK_B adds 2 + 3 + 5 =
        // 10.
        int old = (int)i_status_old + 1;
        if(i_status_old == eClearStatus.NONE){old = 0;}
        int new_level = (int)i_status_new;
        for(int g = old; g <= new_level; ++g){
            num_rm += m_new_record_rm[g];
        }

        return num_rm;
    }

    /*! NEW_RECORDボーナスのスコア返却(スコアレベル)
        @param	none
        @retval	スコアレベル
    */
    public int GetNewRecordRM(eClearStatus i_status)
    {
        if(i_status == eClearStatus.NONE){ return 0; }
        // Returns the bonus for a single rank; NONE is handled first because it has no slot in the
        // table.
        return m_new_record_rm[(int)i_status];
    }
}
