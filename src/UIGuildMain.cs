/*
 * Shows the player's own guild summary, up to three bomb gauges and five buttons. Initialize finds
 * the labels, the parts of each gauge and the buttons once by scene path. SetGuildData fills or
 * blanks the text, SetBombData places and fills the gauges, and ButtonDisabled and ButtonEnabled
 * switch all five buttons together. The list overrides do nothing, and ClickList reports -1.
 */
using UnityEngine;

/*===========================================================================*/
/*!
	@brief	ギルドメイン画面

*/
//----------------------------------------------------------------------------
public class UIGuildMain : UIGuildBase {

	/*-----------------------------------------------------------------------*/
	/*! @name 定数
	*/
	//@{
	//! 爆弾数
	private const int	BOMB_MAX = 3;
	//@}

	/*-----------------------------------------------------------------------*/
	/*! @name 定数定義
	*/
	//@{
	//! 爆弾UI情報
	private struct BombUi
	{
		/// <summary>
		/// Parts of one gauge: the label shows the percentage, charge is scaled vertically as the
		/// fill, and bg is the backdrop; SetBombData moves all three to the same x.
		/// </summary>
		public UILabel		label;		//!< ラベル
		public GameObject	charge;		//!< チャージ
		public GameObject	bg;			//!< 背景
	}
	//@}
	/*-----------------------------------------------------------------------*/
	/*! @name メンバ変数
	*/
	//@{
	private	bool						m_is_initialize = false;	//!< 初期化済み

	private	UILabel						m_guild_name;				//!< ギルド名ラベル
	private	UILabel						m_member_num;				//!< ギルドメンバ数ラベル
	private	UILabel						m_guild_point;				//!< ギルドポイントラベル
	private	UILabel						m_ranking;					//!< 現在の順位ラベル
	private	UILabel						m_best_rank;				//!< 最高の順位ラベル

	/// <summary>
	/// BOMB_MAX entries filled by Initialize; entry n maps to scene objects numbered n+1.
	/// </summary>
	private BombUi[]					m_bomb_ui;					//!< 爆弾ユーザインタフェース

	/*-----------------------------------------------------------------------*/
	/*! @name ボタン
	*/
	//@{
	private GameObject					m_button_back;				//!< 戻るボタン
	private GameObject					m_button_member;			//!< メンバ情報ボタン
	private GameObject					m_button_guild;				//!< ギルド情報ボタン
	private GameObject					m_button_quit;				//!< 退団ボタン
	private GameObject					m_button_request;			//!< 団員一覧ボタン
	//@}
	//@}

	/*=======================================================================*/
	/*!
		@brief	初期化処理
		@retval	なし
	*/
	//-----------------------------------------------------------------------*/
	public override void Initialize()
	{
		// Guard that makes the lookups run only on the first call.
		if(m_is_initialize){
			return ;
		}

		m_is_initialize = true;

		m_guild_name = GameObject.Find("Guild1_Panel/Text/Label_GuildName").GetComponent("UILabel") as UILabel;
		m_member_num = GameObject.Find("Guild1_Panel/Text/Label_Member").GetComponent("UILabel") as UILabel;
		m_guild_point = GameObject.Find("Guild1_Panel/Text/Label_GuildPoint").GetComponent("UILabel") as UILabel;
		m_ranking = GameObject.Find("Guild1_Panel/Text/Label_Ranking").GetComponent("UILabel") as UILabel;
		m_best_rank = GameObject.Find("Guild1_Panel/Text/Label_BestRanking").GetComponent("UILabel") as UILabel;

		m_bomb_ui = new BombUi[BOMB_MAX];
		string	objname = string.Empty;
		// Index 0 finds Label_Bom1, Bom1_Charge and Bom1, and so on up to 3.
		for(int n = 0;n < BOMB_MAX;n++){
			objname = "Guild1_Panel/Bom/Label_Bom" + (n+1);
			m_bomb_ui[n].label = GameObject.Find(objname).GetComponent("UILabel") as UILabel;

			objname = "Guild1_Panel/Bom/Bom" + (n+1) + "_Charge";
			m_bomb_ui[n].charge = GameObject.Find(objname);
			objname = "Guild1_Panel/Bom/Bom" + (n+1);
			m_bomb_ui[n].bg = GameObject.Find(objname);
		}

		m_button_back = GameObject.Find("Guild1_Panel/Btn_Back");
		m_button_member = GameObject.Find("Guild1_Panel/Btn_Member");
		m_button_guild = GameObject.Find("Guild1_Panel/Btn_Guild");
		m_button_quit = GameObject.Find("Guild1_Panel/Btn_taidan");
		m_button_request = GameObject.Find("Guild1_Panel/Btn_Kakunin");
	}

	/*-----------------------------------------------------------------------*/
	/*! @name ギルド情報
	*/
	//@{
	/*=======================================================================*/
	/*!
		@brief	ギルドデータ反映
		@param[in]	i_gd	ギルドデータ
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetGuildData(GuildSceneController.GuildData i_gd)
	{
		// A null guild blanks all five labels instead of leaving old text.
		if(null == i_gd){
			m_guild_name.text = string.Empty;
			m_member_num.text = string.Empty;
			m_guild_point.text = string.Empty;
			m_ranking.text = string.Empty;
			m_best_rank.text = string.Empty;
		}
		else{
			m_guild_name.text = i_gd.m_name +"团";
			m_member_num.text = i_gd.m_member_num.ToString()
							+" / "+ i_gd.m_member_max.ToString();
			m_guild_point.text = i_gd.m_gp.ToString() + " pt";
			// A rank of zero or below shows a dash before the unit suffix, as on the search
			// screen.
			m_ranking.text = ((0 >= i_gd.m_rank)?"-":(i_gd.m_rank.ToString()))+ " 位";
			m_best_rank.text = ((0 >= i_gd.m_best_rank)?"-":(i_gd.m_best_rank.ToString()))+ " 位";

		}
	}
	//@}

	/*-----------------------------------------------------------------------*/
	/*! @name 爆弾情報
	*/
	//@{
	/*=======================================================================*/
	/*!
		@brief	爆弾ゲージ情報反映
		@param[in]	i_bd	爆弾ゲージ情報
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public void SetBombData(GuildSceneController.BombData i_bd)
	{
		// A null value leaves the gauges as they were.
		if(null == i_bd){
			return ;
		}

		// 最大ゲージ数から画像の配置を考える
		float	sx = 87 + ((float)(BOMB_MAX - i_bd.m_max_num)) * 42;

		// 最大ゲージ数分有効化
		for(uint n = 0;n < i_bd.m_max_num;n++){
			// 背景と文字は有効化
			m_bomb_ui[n].bg.SetActiveRecursively(true);
			m_bomb_ui[n].charge.SetActiveRecursively(true);
			m_bomb_ui[n].label.enabled = true;
			// 配置を最大ゲージ数から調整
			Vector3 vpos = m_bomb_ui[n].bg.transform.localPosition;
			// All three parts share x = sx + n*84 with sx = 87 + (3 - max)*42, so max 3 places
			// gauges at 87, 171 and 255, and max 2 places them at 129 and 213, keeping the middle
			// at 171.
			vpos.x = sx + (n*84);
			m_bomb_ui[n].bg.transform.localPosition = vpos;

			vpos = m_bomb_ui[n].charge.transform.localPosition;
			vpos.x = sx + (n*84);
			m_bomb_ui[n].charge.transform.localPosition = vpos;

			vpos = m_bomb_ui[n].label.transform.localPosition;
			vpos.x = sx + (n*84);
			m_bomb_ui[n].label.transform.localPosition = vpos;

			Vector3 vscl = m_bomb_ui[n].charge.transform.localScale;

			// 0 ～ 今持ってる爆弾の数
			if(i_bd.m_have_num > n){
				m_bomb_ui[n].label.text = "100%";
				vscl.y = 64;
			}
			// 現在たまってる爆弾
			else if(i_bd.m_have_num == n){
				m_bomb_ui[n].label.text = i_bd.m_charge.ToString() + "%";
				vscl.y = 64 * (((float)i_bd.m_charge)/100.0f);
			}
			// 未取得
			else{
				m_bomb_ui[n].label.text = "0%";
				vscl.y = 0;
			}

			// 爆弾ゲージの拡大率を変更
			m_bomb_ui[n].charge.transform.localScale = vscl;
		}

		// 残りの爆弾UIを非表示化
		for(uint n = i_bd.m_max_num;n < BOMB_MAX;n++){
			// 背景と文字は無効化
			m_bomb_ui[n].bg.SetActiveRecursively(false);
			// Gauges from m_max_num up to BOMB_MAX are hidden: bg and charge are deactivated and
			// the label is only disabled.
			m_bomb_ui[n].charge.SetActiveRecursively(false);
			m_bomb_ui[n].label.enabled = false;
		}
	}
	//@}

	#region ボタン以外のUI操作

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
		// Nothing to delete, because this screen builds no list rows.
		return ;
	}

	/*=======================================================================*/
	/*!
		@brief	リスト操作
		@param[in]	i_obj	リスト操作されたオブジェクト
		@retval	-1=操作したリスト
	*/
	//----------------------------------------------------------------------------
	public override int ClickList(GameObject i_obj)
	{
		// Always reports no matching row.
		return (-1);
	}
	#endregion

	#region ボタン関連

	/*=======================================================================*/
	/*!
		@brief	ボタン操作不可
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public override void ButtonDisabled()
	{
		// All five buttons are switched together, and unlike the search screen no disabled flag is
		// kept.
		SetValidButton(m_button_back,false);
		SetValidButton(m_button_member,false);
		SetValidButton(m_button_guild,false);
		SetValidButton(m_button_quit,false);
		SetValidButton(m_button_request,false);
	}

	/*=======================================================================*/
	/*!
		@brief	ボタン操作可
		@retval	なし
	*/
	//----------------------------------------------------------------------------
	public override void ButtonEnabled()
	{
		SetValidButton(m_button_back,true);
		SetValidButton(m_button_member,true);
		SetValidButton(m_button_guild,true);
		SetValidButton(m_button_quit,true);
		SetValidButton(m_button_request,true);
	}
#endregion
}
