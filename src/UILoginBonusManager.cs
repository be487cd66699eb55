/*
 * Runs the login-bonus presentation as a sequence of statuses, each with an init step run once and
 * an update step run on every later call. The caller invokes UpdateAnim each frame and polls
 * IsEndAllAnim. SetData must come before the MARK status, because that step reads the login data.
 * The sequence waits a second, plays today's stamp mark, waits another second and shows the reward
 * in the treasure sub-window until it finishes. It then passes through BUTTON to END, where it
 * stays.
 */
using UnityEngine;

public class UILoginBonusManager : MonoBehaviour {

	//----------------------------------------------
	//定数
	private const float PRE_MARK_WAIT_TIME = 1.0f;
	private const float MARK_WAIT_TIME = 1.0f;

	//----------------------------------------------
	//変数
	private cLoginBonusData m_login_data;

	private InitMain[] m_init_main;
	private UpDateMain[] m_update_main;
	
	/// <summary>
	/// False means the current status still needs its init step; every init sets it true and
	/// GoNextStatus clears it.
	/// </summary>
	private bool m_b_init_main;
	
	private eStatus m_status;
	
	private UITreasureSub	m_ui_treasure_sub;
	private UILoginBonusItemMark		m_ui_mark;
	private UILoginBonusItemStampIcon	m_ui_stamp_icon;
	
	private float m_timer;
	
	//----------------------------------------------
	//関数
	//自動呼び出し関数
	private void Awake()
	{
		m_status = eStatus.START;
		
		m_init_main = new InitMain[(int)eStatus.NUM];
		m_update_main = new UpDateMain[(int)eStatus.NUM];
		
		m_init_main[(int)eStatus.START] = InitStart;
		m_update_main[(int)eStatus.START] = UpdateStart;
		
		m_init_main[(int)eStatus.MARK] = InitMark;
		m_update_main[(int)eStatus.MARK] = UpdateMark;
		
		m_init_main[(int)eStatus.WAIT] = InitWait;
		m_update_main[(int)eStatus.WAIT] = UpdateWait;
		
		
		m_init_main[(int)eStatus.WINDOW] = InitWindow;
		m_update_main[(int)eStatus.WINDOW] = UpdateWindow;
		
		
		m_init_main[(int)eStatus.BUTTON] = InitButton;
		m_update_main[(int)eStatus.BUTTON] = UpdateButton;
		
		m_init_main[(int)eStatus.END] = InitEnd;
		m_update_main[(int)eStatus.END] = UpdateEnd;
		
		// Both helpers look up their scene objects in their constructors, so those objects must
		// already exist when Awake runs.
		m_ui_mark = new UILoginBonusItemMark();
		m_ui_stamp_icon = new UILoginBonusItemStampIcon();

	}
	
	private void Start()
	{
		m_status = eStatus.START;
		m_b_init_main = false;
		
		m_ui_treasure_sub = GetComponent( "UITreasureSub" ) as UITreasureSub;
		m_ui_treasure_sub.Initialize();
	}

	//すべての演出が終了したかを返します
	public bool IsEndAllAnim()
	{
		if( m_status == eStatus.END )
		{
			return true;
		}
		return false;
	}
	
	//演出担当ルーチン
	public void UpdateAnim()
	{
		if( !m_b_init_main )
		{
			// A status change made during an update takes effect on the next call, which runs only
			// the new status's init that frame.
			m_init_main[(int)m_status].Invoke();
		}
		else
		{
			m_update_main[(int)m_status].Invoke();
		}
	}

	public void SetData( cLoginBonusData i_data )
	{
		m_login_data = i_data;
		
		//ログイン日までのマークを有効にする
		m_ui_mark.SetMarkVisibleFromDay( m_login_data.LoginDays );
		
		//マーク下に隠れているスタンプアイコンを
		//現在ログイン日の前まで
		//薄くする
		m_ui_stamp_icon.SetItemAlphaFromDay(m_login_data.LoginDays);

		// Icon names go to slots by array index; SetItemName ignores entries past the seventh.
		for( int i = 0; i < m_login_data.item_name.Length; ++i )
		{
			m_ui_stamp_icon.SetItemName( m_login_data.item_name[i], i );
		}
	}

	private void InitStart()
	{
		m_b_init_main = true;
		// Starts the one-second delay before the mark. UpdateStart subtracts the frame delta and
		// switches on the first frame at or below zero.
		m_timer = PRE_MARK_WAIT_TIME;
	}
	
	private void UpdateStart()
	{
		m_timer -= Time.deltaTime;
		if( m_timer <= 0.0f )
		{
			GoNextStatus(eStatus.MARK);
		}
	}
	
	private void InitMark()
	{
		m_b_init_main = true;
		
		//マークの可視化を行う
		m_ui_mark.SetVisble( true, m_login_data.LoginDays );
		
		//今日のログイン日を持つマークを再生
		m_ui_mark.PlayAnim( m_login_data.LoginDays );
	}
	
	private void UpdateMark()
	{
		if( !m_ui_mark.IsPlayAnim( 0 ) )
		{
			GoNextStatus(eStatus.WAIT);
		}
	}
	
	private void InitWait()
	{
		m_b_init_main = true;
		m_timer = MARK_WAIT_TIME;
	}
	
	private void UpdateWait()
	{
		m_timer -= Time.deltaTime;
		if( m_timer <= 0.0f )
		{
			GoNextStatus(eStatus.WINDOW);
		}
	}
	
	
	private void InitWindow()
	{
		m_b_init_main = true;
		
		//WindowのStartへ
		m_ui_treasure_sub.InitStartSub();

		//YesNoボタンを使わない
		m_ui_treasure_sub.DisableYesNoButton();

		//受け取る報酬を表示
		m_ui_treasure_sub.SetValidOkButtonVisible(true);
		m_ui_treasure_sub.SetValidOkButtonCollision(true);
		m_ui_treasure_sub.SetGetLoginBonusItemDispInfo( m_login_data.ItemType, m_login_data.ItemId,  m_login_data.IconId, m_login_data.ItemNum);
	}
	
	private void UpdateWindow()
	{
		m_ui_treasure_sub.UpdateSub();

		if( m_ui_treasure_sub.IsEndUpdate() )
		{
			m_ui_treasure_sub.InitDoSub();
			GoNextStatus(eStatus.BUTTON);
		}
	}
	
	private void InitButton()
	{
		m_b_init_main = true;
	}
	
	private void UpdateButton()
	{
		// BUTTON does no work of its own: its init and update lead straight to END, one call each.
		GoNextStatus(eStatus.END);
	}
	
	private void InitEnd()
	{
		m_b_init_main = true;
	}
	
	private void UpdateEnd()
	{
	}


	private void GoNextStatus( eStatus i_stat )
	{
		m_status = i_stat;
		m_b_init_main = false;
	}

	/// <summary>
	/// NUM is the count of real statuses and sizes both handler tables, so a new status belongs
	/// before it and needs entries in Awake.
	/// </summary>
	private enum eStatus
	{
		START = 0,
		MARK,
		WAIT,
		WINDOW,
		BUTTON,
		END,

		NUM
	}
	
	/// <summary>
	/// Holds one login's bonus: the login day drives the marks and icon fading, item_name the icon
	/// sprites, and the item fields the reward window.
	/// </summary>
	public class cLoginBonusData
	{
		
		private int		login_days;
		public string[]	item_name;
		
		private uint	item_num;
		private uint	item_type;
		private string	item_id;
		private string	icon_id;
		
		public int LoginDays
		{
			set
			{
				login_days	=	value;
			}
			get
			{
				return login_days;
			}
		}
		public uint ItemNum
		{
			set
			{
				item_num = value;
			}
			get
			{
				return item_num;
			}
		}
		public uint ItemType
		{
			set
			{
				item_type = value;
			}
			get
			{
				return item_type;
			}
		}
		public string ItemId
		{
			set
			{
				item_id = value;
			}
			get
			{
				return item_id;
			}
		}
		public string IconId
		{
			set
			{
				icon_id = value;
			}
			get
			{
				return icon_id;
			}
		}
	}
	
	private delegate void InitMain();
	private delegate void UpDateMain();
}
