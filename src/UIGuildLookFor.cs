/*
 * Drives a screen that lists guilds, shows the selected guild's details and offers join and back
 * buttons. Initialize looks up the labels, buttons, scroll bar and list grid once by scene path.
 * ChangeList rebuilds the rows from guild data and stores each row's JoinGuildData in m_guild_list
 * under the row's generated object name. ClickList takes a clicked row, highlights it and shows
 * its guild, and SelectList does the same by index and scrolls to it. ButtonDisabled and
 * ButtonEnabled gate the buttons and dragging, and m_b_drag remembers whether the current list
 * should drag.
 */
using UnityEngine;
using System.Collections.Generic;

/*===========================================================================*/
/*!
	@brief	ギルドぬけて、検索して入る画面

*/
//----------------------------------------------------------------------------
public class UIGuildLookFor : UIGuildBase
{
	//! リスト一行分の高さ
	private const float	LIST_HEIGHT = 51f;

	/// <summary>
	/// Guard that makes Initialize do its lookups only on the first call.
	/// </summary>
	private bool					m_is_initialize = false;	//!< 初期化済み？
	/// <summary>
	/// Set while buttons are disabled; both SetGuildShow overloads read it so showing a guild does
	/// not re-enable the join button during that time.
	/// </summary>
	private bool					m_is_btn_disabled = false;	//!< ボタン無効？

	private GameObject				m_base;

	private UILabel					m_guild_name;
	private UILabel					m_member_num;
	private UILabel					m_guild_point;
	private UILabel					m_ranking;
	private UILabel					m_max_rank;
	
	private GameObject				m_join_req;
	private GameObject				m_button_back;

	/// <summary>
	/// Guild of the row chosen in ClickList; null after Initialize until a row is picked, and
	/// DeleteList does not reset it.
	/// </summary>
	private GuildSceneController.JoinGuildData	m_active_guild = null;	//!< アクティブなギルド情報

	private GameObject				m_parent;
	private GameObject				m_obj_scene;

	//! リスト情報
	struct	sList
	{
		/// <summary>
		/// Set to the row object's name, the same string ChangeList uses as the m_guild_list key.
		/// </summary>
		public string		key;	//!< キー
		public GameObject	obj;	//!< オブジェクト

	}

	//! ギルドリスト情報
	private Dictionary<string,GuildSceneController.JoinGuildData>	m_guild_list
		= new Dictionary<string,GuildSceneController.JoinGuildData>();

	//! リスト
	private sList[]	m_list;

	private UIDraggablePanel	m_drag_panel;
	private UIPanel				m_list_panel;

	private UIScrollBar			m_scroll;

	/// <summary>
	/// Row template cloned once per guild; it must contain Label_ItemName, ListBtn_Base/ListBtnSel
	/// and ListBtn_SelectFrame with its sprite, because ChangeList and ClickList look those up by
	/// path.
	/// </summary>
	public GameObject	m_prefab;		//!< リストのプレハブ

	/// <summary>
	/// Name of the row last selected; ClickList compares against it to tell a repeat click from a
	/// new selection, and empty means nothing is selected.
	/// </summary>
	private string		m_str_list = string.Empty;		//!< 前回選択中のリスト
	/// <summary>
	/// Drag state chosen by the last ChangeList; ButtonDisabled turns dragging off without touching
	/// it, so ButtonEnabled can restore it.
	/// </summary>
	private bool		m_b_drag = true;				//!< ドラッグ可能か？



	/*=======================================================================*/
	/*!
		@brief	初期化関数
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public override void Initialize()
	{
		if(m_is_initialize){
			return ;
		}
		m_is_initialize = true;

		// GameObject.Find only finds active objects, so these paths must be active when Initialize
		// runs.
		m_base = GameObject.Find("Guild2_Anchor");

		m_guild_name = GameObject.Find("GuildList/Text/Label_GuildName").GetComponent("UILabel") as UILabel;
		m_member_num = GameObject.Find("GuildList/Text/Label_Member").GetComponent("UILabel") as UILabel;
		m_guild_point = GameObject.Find("GuildList/Text/Label_GuildPoint").GetComponent("UILabel") as UILabel;
		m_ranking = GameObject.Find("GuildList/Text/Label_Ranking").GetComponent("UILabel") as UILabel;
		m_max_rank = GameObject.Find("GuildList/Text/Label_BestRanking").GetComponent("UILabel") as UILabel;

		m_join_req = GameObject.Find("Btn_Nyudan");
		m_button_back = GameObject.Find("Guild2_Base/Btn_Back");

		m_drag_panel = GameObject.Find("Guild2_List_Panel").GetComponent("UIDraggablePanel") as UIDraggablePanel;
		m_list_panel = GameObject.Find("Guild2_List_Panel").GetComponent("UIPanel") as UIPanel;

		m_scroll = GameObject.Find("Guild2_Base/Scroll Bar").GetComponent("UIScrollBar") as UIScrollBar;

		m_active_guild = null;

		// Needs the labels and m_join_req found above, so it must stay after those lookups.
		ClearGuildShowed();

		m_obj_scene = GameObject.Find("Scene");

		m_parent = GameObject.Find("Guild2_List_Panel/ListGrid");
	}


	/*=======================================================================*/
	/*!
		@brief	ギルド名を反映
		@param[in]	i_name	ギルド名
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetGuildName(string i_name)
	{
		// Appends a fixed suffix to the name; SetGuildShow calls these setters one by one.
		m_guild_name.text = i_name + "团";
	}

	/*=======================================================================*/
	/*!
		@brief	ギルドメンバー数を反映
		@param[in]	i_max	ギルド最大数
		@param[in]	i_num	ギルド在籍数
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetMemberNum(uint i_max,uint i_num)
	{
		m_member_num.text = i_num.ToString()+" / "+i_max.ToString();
	}

	/*=======================================================================*/
	/*!
		@brief	ギルドポイントを反映
		@param[in]	i_point	ギルドポイント
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetGuildPoint(uint i_point)
	{
		m_guild_point.text = i_point.ToString() + " pt";
	}

	/*=======================================================================*/
	/*!
		@brief	順位を反映
		@param[in]	i_rank	順位
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetRanking(int i_rank)
	{
		// A rank of zero or below shows a dash instead of a number, e.g. 0 gives a dash and 3
		// gives "3", each followed by the unit suffix.
		m_ranking.text = ((0 >= i_rank)?"-":(i_rank.ToString()))+ " 位";
	}

	/*=======================================================================*/
	/*!
		@brief	歴代最高順位を反映
		@param[in]	i_rank	歴代最高順位
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetBestRank(int i_rank)
	{
		m_max_rank.text = ((0 >= i_rank)?"-":(i_rank.ToString()))+ " 位";
	}


	#region ボタン関連

	/*=======================================================================*/
	/*!
		@brief	ボタン操作不可
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public override void ButtonDisabled()
	{
		m_is_btn_disabled = true;

		// Dragging is switched off directly so that m_b_drag keeps the list's own setting.
		SetDrag(false);

		SetValidButton(m_join_req,false);
		SetValidButton(m_button_back,false);
	}

	/*=======================================================================*/
	/*!
		@brief	ボタン操作可
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public override void ButtonEnabled()
	{
		m_is_btn_disabled = false;

		// Restores the drag state from the last ChangeList rather than true, so a short list stays
		// fixed.
		SetDrag(m_b_drag);

		SetValidButton(m_join_req,true);
		SetValidButton(m_button_back,true);
	}

	#endregion

	#region ボタン以外のUI操作

	/*=======================================================================*/
	/*!
		@brief	現在選択中のギルドを返す
		@retval	現在選択中のギルドを返す
	*/
	//----------------------------------------------------------------------------
	public GuildSceneController.JoinGuildData GetActiveGuild()
	{
		return m_active_guild;
	}


	/*=======================================================================*/
	/*!
		@brief	戻るボタンのアニメ開始
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void PlayBackButtonAnim()
	{
		m_button_back.animation.Play();
	}

	/*=======================================================================*/
	/*!
		@brief	戻るボタンのアニメ終了判定
		@retval	true=アニメ終了
	*/
	//----------------------------------------------------------------------------
	public bool IsEndBackButtonAnim()
	{
		return (!m_button_back.animation.isPlaying);
	}

	#endregion

	#region リスト関係
	/*=======================================================================*/
	/*!
		@brief	リスト削除
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public override void DeleteList()
	{
		// GetComponentsInChildren also returns the grid's own Transform and nested descendants, so
		// the name check skips the grid itself while rows and their children are each destroyed.
		Transform[] t = m_parent.GetComponentsInChildren<Transform>();
		foreach(Transform _t in t){
			if(_t.name==m_parent.name){
				continue;
			}
			// 親子関係をといて
			_t.parent = null;
			// 破棄
			GameObject.Destroy(_t.gameObject);
		}

		// Reset the row array, lookup table and selection so that later clicks and SelectList
		// start fresh.
		m_list = null;

		m_guild_list.Clear();

		m_str_list = string.Empty;

		// Blank the detail labels and hide the join button until a new row is picked.
		ClearGuildShowed();
	}


	/*=======================================================================*/
	/*!
		@brief	リスト表示切り替え
		@param[in]	i_guild_list	ギルド情報
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void ChangeList(List<GuildSceneController.JoinGuildData> i_guild_list)
	{
		// Clearing first matters: row names restart at ListBtn_Guild0, so adding them to
		// m_guild_list while old entries remain would throw on a duplicate key.
		DeleteList();

		// An empty list returns here with m_list null, which SelectList checks for.
		if(i_guild_list.Count <= 0){
			return ;
		}

		int n = 0;

		UILabel		label;
		UISprite	sprite;

		m_list = new sList[i_guild_list.Count];

		foreach(GuildSceneController.JoinGuildData gd in i_guild_list){

			// リスト生成
			m_list[n].obj = GameObject.Instantiate(m_prefab) as GameObject;
			// 名前を変更
			m_list[n].obj.name = "ListBtn_Guild" + (n);
			// オブジェクトの位置を指定の場所に配置
			Vector3 vpos = m_list[n].obj.transform.localPosition;
			// Rows stack downward by LIST_HEIGHT: row 0 sits at y 0 and row 2 at y -102.
			vpos.y = -1 * LIST_HEIGHT * n;
			// Scale is read before reparenting and written back afterwards, because setting parent
			// keeps world transforms and would otherwise change the local values.
			Vector3 vscale = m_list[n].obj.transform.localScale;
			// オブジェクトの親を指定する
			m_list[n].obj.transform.parent = m_parent.transform;
			m_list[n].obj.transform.localPosition = vpos;
			m_list[n].obj.transform.localScale = vscale;

			// キーを登録
			m_list[n].key = m_list[n].obj.name;
			// 押されたとき呼び出される関数を追加
			m_list[n].obj.AddComponent("UIButtonMessage");
			// Clicks send ClickButtonList to the Scene object found in Initialize.
			UIButtonMessage bm = m_list[n].obj.GetComponent("UIButtonMessage") as UIButtonMessage;
			bm.target = m_obj_scene;
			bm.functionName = "ClickButtonList";
			// ギルド名
			label = m_list[n].obj.transform.Find("Label_ItemName").GetComponent("UILabel") as UILabel;
			// The row label uses the entry's m_master_name plus the suffix, while the detail panel
			// uses m_guild_data.m_name.
			label.text = gd.m_master_name + "团";

			// リストスプライト
			sprite = m_list[n].obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
			// Both highlight sprites start hidden; ClickList shows them only on the selected row.
			sprite.enabled = false;
			// 選択中スプライト
			sprite = m_list[n].obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
			sprite.enabled = false;

			// ギルド情報をリストに追加！
			m_guild_list.Add(m_list[n].obj.name,gd);

			n++;
		}

		// 6つ未満しか表示しない場合はスクロールバーを非表示
		if(n <= 5){
			m_scroll.inverted = false;
			m_scroll.scrollValue = 0f;
			SetDrag(false);

			m_scroll.alpha = 0;
		}
		// 6つ以上表示する場合はスクロールバーを表示
		else{
			m_scroll.inverted = false;
			m_drag_panel.ResetPosition();
			m_scroll.scrollValue = 0f;
			SetDrag(true);
			m_scroll.alpha = 1;
		}

		// 何故かビュー領域が上がってしまうので手動で調整
		Vector4 v = m_list_panel.clipRange;
		// The clip range's x is forced to 2 after every rebuild.
		v.x = 2;
		m_list_panel.clipRange = v;

		// Record the drag state chosen above so ButtonEnabled can restore it.
		m_b_drag = this.m_drag_panel.enabled;
	}

	/*=======================================================================*/
	/*!
		@brief	リスト操作
		@param[in]	i_obj	リスト操作されたオブジェクト
		@retval	操作したリストの番号(-1=該当なし)
	*/
	//----------------------------------------------------------------------------
	public override int ClickList(GameObject i_obj)
	{
		// 決定処理
		if(m_str_list == i_obj.name){
			// A repeat click on the selected row re-shows m_active_guild's details without
			// changing the selection.
			SetGuildShow(m_active_guild);
		}
		// 選択処理
		else{

			// Record the new selection so the next click on the same row takes the repeat branch.
			m_str_list = i_obj.name;

			Animation anim = i_obj.transform.Find("ListBtn_SelectFrame").animation;

			// アニメーション再生
			anim.Play();

			UISprite sprite = null;
			string key = string.Empty;

			// Every row is visited: only the row whose name matches shows both highlight sprites,
			// and each row's ListBtnSel sprite gets depth 5.
			foreach(sList lst in m_list){

				bool sel= false;
				if(lst.obj.name == i_obj.name){
					sel = true;
					key = lst.key;
				}
				// 選択枠の表示切り替え
				sprite = lst.obj.transform.Find("ListBtn_SelectFrame/Sprite (Btn_List_Select)").GetComponent("UISprite") as UISprite;
				sprite.enabled = sel;
				// 選択上にあるスプライトの表示切り替え
				sprite = lst.obj.transform.Find("ListBtn_Base/ListBtnSel").GetComponent("UISprite") as UISprite;
				sprite.enabled = sel;
				// 階層を高くする
				sprite.depth = 5;
			}
			// アクティブなギルドを切り替える
			m_active_guild = m_guild_list[key];
			// 表示を切り替える
			SetGuildShow(m_active_guild);
		}

		// The index is the row's position in m_list, e.g. ListBtn_Guild2 returns 2; an object that
		// is not a row gives -1.
		int n = 0;
		foreach(sList lst in m_list){
			if(lst.obj.name == i_obj.name){
				return (n);
			}
			n++;
		}
		return (-1);
	}

	/*=======================================================================*/
	/*!
		@brief	リストの選択操作
		@param[in]	i_n	リストの番号
		@retval	true=選択した
	*/
	//----------------------------------------------------------------------------
	public bool SelectList(int i_n)
	{
		// Returns false when there are no rows or the index is out of range, leaving the selection
		// as it was.
		if(m_list == null){
			return (false);
		}
		if( (0 > i_n) || (m_list.Length <= i_n) ){
			return (false);
		}


		// Goes through ClickList, so selecting the already selected index acts as a repeat click.
		ClickList(m_list[i_n].obj);

		// Indexes above 5 also move the scroll bar in proportion: with 10 rows, index 7 sets
		// (7+1)/10 = 0.8.
		if(5 < i_n){
			m_drag_panel.ResetPosition();
			m_scroll.scrollValue = (i_n+1) / ((float)m_list.Length);
		}


		return (true);
	}


	/*=======================================================================*/
	/*!
		@brief	ギルド情報表示切り替え
		@param[in]	i_gd	ギルド情報
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetGuildShow(GuildSceneController.JoinGuildData i_gd)
	{
		// The text is updated only when m_guild_data is present; otherwise the old text stays, but
		// the join button is still shown.
		if(null != i_gd.m_guild_data) {
			SetGuildName(i_gd.m_guild_data.m_name);
			SetMemberNum(i_gd.m_guild_data.m_member_max,i_gd.m_guild_data.m_member_num);
			SetGuildPoint(i_gd.m_guild_data.m_gp);
			SetRanking(i_gd.m_guild_data.m_rank);
			SetBestRank(i_gd.m_guild_data.m_best_rank);
		}
		SetVisibleButton(m_join_req,true);
		// The join button is shown but only enabled when buttons are not globally disabled.
		SetValidButton(m_join_req,!m_is_btn_disabled);
	}

	/*=======================================================================*/
	/*!
		@brief	ギルド情報表示切り替え
		@param[in]	i_name	ギルド名
		@param[in]	i_member_max	ギルド最大数
		@param[in]	i_member_num	ギルド在籍数
		@param[in]	i_gp	ギルドポイント
		@param[in]	i_rank	順位
		@param[in]	i_best_rank	歴代最高順位
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	private void SetGuildShow(string i_name,uint i_member_max,uint i_member_num,
							uint i_gp,int i_rank,int i_best_rank)
	{
		// Same as the public overload but takes raw values, so all five fields are always written.
		SetGuildName(i_name);
		SetMemberNum(i_member_max,i_member_num);
		SetGuildPoint(i_gp);
		SetRanking(i_rank);
		SetBestRank(i_best_rank);

		SetVisibleButton(m_join_req,true);
		SetValidButton(m_join_req,!m_is_btn_disabled);
	}

	/*=======================================================================*/
	/*!
		@brief	ギルド情報表示を無しに設定
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	private void ClearGuildShowed()
	{
		// Blanks every detail label and hides the join button, as after Initialize or DeleteList.
		m_guild_name.text = string.Empty;
		m_member_num.text = string.Empty;
		m_guild_point.text = string.Empty;
		m_ranking.text = string.Empty;
		m_max_rank.text = string.Empty;

		SetVisibleButton(m_join_req,false);
	}

	/*=======================================================================*/
	/*!
		@brief	リストドラッグ有効化
		@param[in]	i_valid	true=ドラッグ有効化
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetDrag(bool i_valid)
	{
		// Turns the UIDraggablePanel component on or off; this is the only place dragging is
		// toggled.
		this.m_drag_panel.enabled = i_valid;
	}
	#endregion

	#region 有効化・無効化

	/*=======================================================================*/
	/*!
		@brief	有効化
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void Enable()
	{
		// Activates or deactivates the whole anchor hierarchy in one call.
		m_base.SetActiveRecursively(true);
	}

	/*=======================================================================*/
	/*!
		@brief	無効化
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void Disable()
	{
		m_base.SetActiveRecursively(false);
	}

	#endregion

	#region 未使用

	//! ボタン情報	// 未使用
	private struct	sButton
	{
		public UISprite	normal;
		public UISprite	sel;
		public Animation anim;
	}

	#endregion 未使用

}
