/*
 * Plays the boss result screen as a step-by-step state machine, driven by outside calls to
 * UpdateAnim. Awake builds a table with one init callback and one update callback for each
 * eStatus, and creates the item objects. SetBossResultData or SetRaidBossResultData fills the
 * items, and SetBossType decides which branch is taken. The state flow is START, TIME, HP, then
 * GP, EXP, GM and YM for a stage boss, or EXP and GM for a raid boss. It then goes to CLEAR only
 * if the stage was cleared, followed by LEVEL_UP, BUTTON and END. IsEndAllAnim reports when END is
 * reached.
 */
using UnityEngine;

public class UIBossResultManager : MonoBehaviour
{
	// メンバ変数.
	//----------------
	private	bool	m_b_stage_clear;
	private	bool	m_b_unlock_next_stage;
	private	bool	m_b_level_up;
	private bool m_b_final_stage;

	/// <summary>
	/// Both callback tables are indexed by eStatus. An InitMain runs once when its state is
	/// entered, and an UpDateMain runs on each later UpdateAnim call until the state changes.
	/// </summary>
	delegate void	InitMain();
	delegate void	UpDateMain();
	private		InitMain[]		m_init_main;
	private		UpDateMain[]	m_update_main;

	/// <summary>
	/// Is false until the current state's init callback has run. Every init callback sets it true
	/// and GoNextStatus clears it, so the next state gets its own init.
	/// </summary>
	private		bool			m_b_init_main;
	/// <summary>
	/// The states are not all visited in enum order, because the raid path skips GP and YM. NUM
	/// sizes both callback arrays.
	/// </summary>
	private enum eStatus
	{
		START,
		TIME,
		HP,
		GP,
		EXP,
		GM,
		YM,
		CLEAR,
		LEVEL_UP,
		BUTTON,
		END,

		NUM
	}
	private eStatus	m_status;

	public enum eDispBossType
	{
		STAGE,
		RAID,
	};
	/// <summary>
	/// Stays at its default, STAGE, until SetBossType is called. It chooses the branch in UpdateHp,
	/// UpdateGm and InitButton.
	/// </summary>
	private eDispBossType	m_disp_bos_type;
	
	private SoundManager				m_sound_manager;
	private	UIBossResultItemTime		m_uibr_time;
	private	UIBossResultItemHp			m_uibr_hp;
	private	UIBossResultItemTotalHp		m_uibr_t_hp;
	private	UIBossResultItemGp			m_uibr_gp;
	private	UIBossResultItemExp			m_uibr_exp;
	private	UIBossResultItemGm			m_uibr_gm;
	private	UIBossResultItemYellMember	m_uibr_ym;
	private	UIBossResultItemText		m_uibr_txt;
	private	UIBossResultItemButton		m_uibr_btn;
	private	UIBossResultItemHpBar		m_uibr_hp_bar;


	// Unity組み込み関数.
	//--------------------
	void Awake()
	{
		m_status	= eStatus.START;
		// Each state needs a delegate in both arrays. Reaching a state with an empty slot would
		// invoke a null delegate and throw.
		m_init_main = new InitMain[(int)(eStatus.NUM)];
		m_update_main = new UpDateMain[(int)(eStatus.NUM)];

		m_init_main[(int)(eStatus.START)]	= new InitMain( InitStart );
		m_update_main[(int)(eStatus.START)] = new UpDateMain( UpdateStart );

		m_init_main[(int)(eStatus.TIME)]	= new InitMain( InitTime );
		m_update_main[(int)(eStatus.TIME)]  = new UpDateMain( UpdateTime );

		m_init_main[(int)(eStatus.HP)]	    = new InitMain( InitHp );
		m_update_main[(int)(eStatus.HP)]    = new UpDateMain( UpdateHp );

		m_init_main[(int)(eStatus.GP)]	    = new InitMain( InitGp );
		m_update_main[(int)(eStatus.GP)]    = new UpDateMain( UpdateGp );

		m_init_main[(int)(eStatus.EXP)]		= new InitMain( InitExp );
		m_update_main[(int)(eStatus.EXP)]   = new UpDateMain( UpdateExp );

		m_init_main[(int)(eStatus.GM)]		= new InitMain( InitGm );
		m_update_main[(int)(eStatus.GM)]    = new UpDateMain( UpdateGm );

		m_init_main[(int)(eStatus.YM)]		= new InitMain( InitYm );
		m_update_main[(int)(eStatus.YM)]    = new UpDateMain( UpdateYm );

		m_init_main[(int)(eStatus.CLEAR)]	= new InitMain( InitClear);
		m_update_main[(int)(eStatus.CLEAR)] = new UpDateMain( UpdateClear );

		m_init_main[(int)(eStatus.LEVEL_UP)] = new InitMain( InitLevelUp );
		m_update_main[(int)(eStatus.LEVEL_UP)] = new UpDateMain( UpdateLevelUp );

		m_init_main[(int)(eStatus.BUTTON)]	= new InitMain( InitButton );
		m_update_main[(int)(eStatus.BUTTON)]= new UpDateMain( UpdateButton );

		m_init_main[(int)(eStatus.END)]	= new InitMain( InitEnd );
		m_update_main[(int)(eStatus.END)]= new UpDateMain( UpdateEnd );

		// The item objects are built in Awake, before Start sets visibility on m_uibr_txt,
		// m_uibr_t_hp and m_uibr_hp_bar.
		m_uibr_time			= new UIBossResultItemTime() ;
		m_uibr_hp			= new UIBossResultItemHp() ;
		m_uibr_t_hp			= new UIBossResultItemTotalHp() ;
		m_uibr_gp			= new UIBossResultItemGp() ;
		m_uibr_exp			= new UIBossResultItemExp() ;
		m_uibr_gm			= new UIBossResultItemGm() ;
		m_uibr_ym			= new UIBossResultItemYellMember() ;
		m_uibr_txt			= new UIBossResultItemText() ;
		m_uibr_btn			= new UIBossResultItemButton() ;
		m_uibr_hp_bar		= new UIBossResultItemHpBar() ;
}

	// Use this for initialization
	void Start ()
	{
		m_status = eStatus.START;
		m_b_init_main = false;

		m_uibr_txt.SetVisibleClear( false );

		m_sound_manager				= SoundManager.GetInstance();

		// The total HP item and the HP bar are shown from the beginning. The other items become
		// visible when their state's init callback runs.
		m_uibr_t_hp.Visible			= true;
		m_uibr_hp_bar.SetVisible( true );
	}

	// メンバ関数.
	//------------

	// 全てのアニメーションを終了したか.
	public bool		IsEndAllAnim()
	{
		// UpdateEnd does nothing and never changes state, so once this returns true it keeps
		// returning true.
		if( m_status == eStatus.END )
		{
			return	(true);
		}
		
		return	(false);
	}
	// アニメーション更新.
	public void	UpdateAnim()
	{
		// Each call runs either the init step or one update step, never both. For example, the
		// first call runs InitStart, the second moves to TIME, and the third runs InitTime.
		if( !m_b_init_main )
		{
			m_init_main[(int)m_status]();
		}
		else
		{
			m_update_main[(int)m_status]();
		}
	}

	/// <summary>
	/// Stage boss data. The HP bar is scaled from the defeated count i_hp against the total i_t_hp.
	/// </summary>
	public	void	SetBossResultData( bool	i_lvup, bool	i_is_clear, bool	i_is_unlock, bool i_is_final, int	i_stage,
										int i_area,  int i_level, float i_clear_time,  int	i_t_hp,
										int	i_hp, long i_gp, int i_exp, int	i_gm, int	i_ym )
	{
		m_b_level_up		= i_lvup;
		m_b_stage_clear		= i_is_clear;
		m_b_unlock_next_stage = i_is_unlock;
		m_b_final_stage = i_is_final;

		m_uibr_txt.SetBossIcon( i_stage );
		m_uibr_txt.SetStageAreaLVText( i_stage, i_area, i_level );

		m_uibr_time.SetTime( i_clear_time );

		m_uibr_t_hp.SetHp( i_t_hp );

		m_uibr_hp.SetHp( i_hp );						// 討伐数
		m_uibr_gp.SetGp( i_gp );						// GP
		m_uibr_exp.SetExp( i_exp );						// 獲得経験値
		m_uibr_gm.SetGm( i_gm );						// ゴールド
		m_uibr_ym.SetYm( i_ym );						// 乱舞数

		m_uibr_hp_bar.SetScaleHpBar( i_hp, i_t_hp );
	}
	// レイドボス用.
	public	void	SetRaidBossResultData( bool	i_lvup, bool	i_is_clear, float i_clear_time,  int	i_t_hp,
											int	i_hp, int i_exp, int	i_gm, long	i_gp )
	{
		m_b_level_up		= i_lvup;
		m_b_stage_clear		= i_is_clear;
		m_b_unlock_next_stage = false;
		m_b_final_stage = false;

		m_uibr_time.SetTime( i_clear_time );

		m_uibr_t_hp.SetHp( i_t_hp );

		m_uibr_hp.SetHp( i_hp );						// 討伐数
		m_uibr_exp.SetExp( i_exp );						// 獲得経験値
		m_uibr_gm.SetGm( i_gm );						// ゴールド

		m_uibr_hp_bar.SetScaleHpBar( i_hp, i_t_hp );

		m_uibr_gp.SetGp( i_gp );						// GP
	}

	public	void	SetBossType( eDispBossType i_type )
	{
		m_disp_bos_type = i_type;

		SetDispItemFromBossType( i_type );
	}

	/// <summary>
	/// For RAID, the GP item is shown here directly because the GP state is skipped, and the
	/// yell-member item is hidden. STAGE leaves item visibility to the state init callbacks.
	/// </summary>
	private void	SetDispItemFromBossType( eDispBossType i_type )
	{
		if( i_type == eDispBossType.STAGE )
		{
			m_uibr_txt.SetVisibleAreaLVText( true );					// エリア
			
			m_uibr_txt.VisibleBossIcon = true;
			m_uibr_txt.VisibleRaidBossIcon = false;

			m_uibr_gp.VisibleTextGuildPoint = true;
			m_uibr_ym.VisibleTextYellMember = true;
		}
		else if( i_type == eDispBossType.RAID )
		{
			m_uibr_txt.SetVisibleAreaLVText( false );					// エリア

			m_uibr_txt.VisibleBossIcon = false;
			m_uibr_txt.VisibleRaidBossIcon = true;

			m_uibr_gp.Visible = true;
			m_uibr_gp.VisibleTextGuildPoint = true;

			m_uibr_ym.Visible = false;
			m_uibr_ym.VisibleTextYellMember = false;

			m_uibr_txt.VisibleNextStageUnlock = false;

		}
	}

	// call back.
	//------------
	private void	InitStart()
	{
		m_b_init_main = true;
	}
	private void	UpdateStart()
	{
		GoNextStatus( eStatus.TIME );
	}

	private void	InitTime()
	{
		m_uibr_time.Visible = true;
		m_uibr_time.PlayAnim();
		m_b_init_main = true;
	}
	private void	UpdateTime()
	{
		if( !m_uibr_time.IsPlayAnim() )
		{
			GoNextStatus( eStatus.HP );
		}
	}

	private void	InitHp()
	{
		m_uibr_hp.Visible = true;
		m_uibr_hp.PlayAnim();
		m_b_init_main = true;
	}
	private void	UpdateHp()
	{
		if( !m_uibr_hp.IsPlayAnim() )
		{
			// Raid bosses skip GP and go straight to EXP.
			if( m_disp_bos_type == eDispBossType.STAGE )
			{
				GoNextStatus( eStatus.GP );
			}
			else
			{
				GoNextStatus( eStatus.EXP );
			}
		}
	}

	private void	InitGp()
	{
		m_uibr_gp.Visible = true;
		m_uibr_gp.PlayAnim();
		m_b_init_main = true;
	}
	private void	UpdateGp()
	{
		if( !m_uibr_gp.IsPlayAnim() )
		{
			GoNextStatus( eStatus.EXP );
		}
	}

	private void	InitExp()
	{
		m_uibr_exp.Visible = true;
		m_uibr_exp.PlayAnim();
		m_b_init_main = true;
	}

	private void	UpdateExp()
	{
		if( !m_uibr_exp.IsPlayAnim() )
		{
			GoNextStatus( eStatus.GM );
		}
	}
	private void	InitGm()
	{
		m_uibr_gm.Visible = true;
		m_uibr_gm.PlayAnim();
		m_b_init_main = true;
	}

	private void	UpdateGm()
	{
		if( !m_uibr_gm.IsPlayAnim() )
		{
			// Raid bosses skip YM. The next state depends on the clear flag, the same way as
			// UpdateYm.
			if( m_disp_bos_type == eDispBossType.STAGE )
			{
				GoNextStatus( eStatus.YM );
			}
			else
			{
				if( m_b_stage_clear )
				{
					GoNextStatus( eStatus.CLEAR );
				}
				else
				{
					GoNextStatus( eStatus.LEVEL_UP );
				}
			}
		}
	}

	private void	InitYm()
	{
		m_uibr_ym.Visible = true;
		m_uibr_ym.PlayAnim();
		m_b_init_main		= true;
	}
	void	UpdateYm()
	{
		if( !m_uibr_ym.IsPlayAnim() )
		{
			if( m_b_stage_clear )
			{
				GoNextStatus( eStatus.CLEAR );
			}
			else
			{
				GoNextStatus( eStatus.LEVEL_UP );
			}
		}
	}

	private void	InitClear()
	{
		m_uibr_txt.PlayAnimClear();
		m_b_init_main = true;
	}

	private void	UpdateClear()
	{
		if( !m_uibr_txt.IsPlayAnimClear() )
		{
			GoNextStatus( eStatus.LEVEL_UP );
		}
	}

	private void	InitLevelUp()
	{
		// The level-up animation and fanfare happen only on a level-up. UpdateLevelUp moves to
		// BUTTON on the next call and does not wait for this animation.
		if( m_b_level_up )
		{
			m_uibr_txt.PlayAnimLevelUp();
			m_sound_manager.PlaySe( SoundManager.eSound.CLEAR_FANFARE );
		}
		m_b_init_main = true;
	}

	private void	UpdateLevelUp()
	{
		GoNextStatus( eStatus.BUTTON );
	}

	/// <summary>
	/// The main menu button is always enabled. For a stage boss, only members who cleared a
	/// non-final stage whose next stage is unlocked get the next-area button; every other case
	/// centers the main menu button.
	/// </summary>
	private void	InitButton()
	{
		if( m_disp_bos_type == eDispBossType.STAGE )
		{	// ステージボスの場合.
			if( GameDataManager.GetInstance().MembershipFlag == true)
			{	// メンバーシップ会員.
				if( ( m_b_stage_clear == true ) && ( m_b_unlock_next_stage == true ) )
				{
					m_uibr_txt.VisibleNextStageUnlock = true;
					m_uibr_txt.StartAnimButtonNextStageUnlock();
				}

				UserDataManager	user_dat_mng = UserDataManager.GetInstance();
				ScoreManager		score_mng = ScoreManager.GetInstance();

				// Asks whether the following stage, StageNum + 1, is unlocked at the current
				// StageLevel.
				bool	u_stage = user_dat_mng.IsUnlockLevel( score_mng.StageNum + 1, 0, score_mng.StageLevel );

				if( ( m_b_stage_clear == true ) && ( m_b_final_stage == false ) && ( u_stage == true ) )
				{
					m_uibr_btn.SetValidButtonNextArea( true );
					m_uibr_btn.StartAnimButtonNextArea();
				}
				else
				{
					SetCenterBtnMainMenu();
				}
			}
			else
			{	// 通常会員.
				SetCenterBtnMainMenu();
			}
		}
		else
		{	// レイドボスの場合.
			SetCenterBtnMainMenu();
		}

		m_uibr_btn.SetValidButtonMainMenu( true );
		m_uibr_btn.StartAnimButtonMainMenu();

		m_b_init_main = true;
	}
	/// <summary>
	/// Moves to END only after the unlock animation and the main menu animation have finished. If
	/// the next-area button is valid, its animation must also have finished.
	/// </summary>
	private void	UpdateButton()
	{
		m_uibr_btn.UpdateAnimButtonMainMenu();
		if( m_uibr_btn.IsValidButtonNextArea() )
		{
			m_uibr_btn.UpdateAnimButtonNextArea();
		}

		if( m_uibr_txt.VisibleNextStageUnlock )
		{
			m_uibr_txt.UpdateAnimButtonNextStageUnlock();
		}

		if( !m_uibr_txt.IsPlayAnimButtonNextStageUnlock() && !m_uibr_btn.IsPlayAnimButtonMainMenu() )
		{
			if( m_uibr_btn.IsValidButtonNextArea() )
			{
				if( !m_uibr_btn.IsPlayAnimButtonNextArea() )
				{
					GoNextStatus( eStatus.END );
				}
			}
			else
			{
				GoNextStatus( eStatus.END );
			}
		}
	}

	private void	InitEnd()
	{
		m_b_init_main = true;
	}
	private void	UpdateEnd()
	{
	}

	// その他.
	//---------
	private	void	SetCenterBtnMainMenu()
	{
		m_uibr_txt.VisibleNextStageUnlock = false;
		m_uibr_btn.SetPosCenterButtonMainMenu();
		m_uibr_btn.SetValidButtonNextArea( false );
	}
	/// <summary>
	/// Clearing the init flag makes the next UpdateAnim call run the new state's init callback.
	/// </summary>
	private void	GoNextStatus( eStatus i_stat )
	{
		m_status = i_stat;
		m_b_init_main = false;
	}
}
