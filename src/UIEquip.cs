/*
 * Drives the equipment selection screen. Initialize acts only on its first call: it finds the
 * scene objects for six slots (three guns, a sub weapon, a sword and a guard) by fixed hierarchy
 * paths, then routes their clicks to the "ClickButton" handler of the System/Scene object. SetGun,
 * SetSword and SetGuard turn weapon data into an icon, a status sprite, a parameter label,
 * durability text and a bar scaled along x. Each of them hands the work to per-field setters,
 * which skip any label a slot does not have. Gun slots also record whether they hold a gun, which
 * IsUseGun reports. Every other method reads the arrays and objects that Initialize fills, so
 * Initialize must run before them.
 */
using UnityEngine;

//装備選択スクリプト

/**
 * @class UIEquip
 */
public class UIEquip : MonoBehaviour {
	/// <summary>
	/// The values double as indices into m_button, so their order must match the slot order filled
	/// in Initialize; NUM (6) sizes that array and bounds the loops over all slots.
	/// </summary>
	public enum eButton {
		GUN1 = 0, 
		GUN2,
		GUN3,
		SUB,
		SWORD,
		GUARD,
		NUM,
	}
	/**
	 * 装備ボタン情報
	 */
	private struct sButton {
		public GameObject obj;
		public UISprite icon;
		public UISprite status;
		public UILabel param;
		public UILabel dura;
		public UISprite bar;
		public UILabel reload;
		public UILabel bullet;
		public UISprite image;
		public UISprite suo;
	}

	/// <summary>
	/// Set on the first Initialize call so that later calls do not look up objects or register
	/// click messages a second time.
	/// </summary>
	private bool m_is_initialize = false;
	private GameObject m_base = null; ///< 各オブジェクト格納布
	private sButton[] m_button = null; ///< ボタン格納布
	/// <summary>
	/// Full local scale of the GUN1 bar, captured once in Initialize. Setbar scales only its x
	/// component by a 0..1 ratio, and it uses this one value for every slot's bar.
	/// </summary>
	private Vector3 m_scale = Vector3.zero; ///< バーのスケール値
	/// <summary>
	/// Copy of the i_next passed to Initialize. SetButtonCollision uses it to toggle the start
	/// button only when a click message was registered for that button.
	/// </summary>
	private bool m_next;

	private GameObject	m_button_back = null;		///< 戻るボタン
	private GameObject	m_button_start = null;		///< ゲーム開始ボタン
	private GameObject	m_button_recommend = null;	///< おすすめボタン

	/// <summary>
	/// One flag for each gun slot, GUN1 to GUN3. SetGun sets the flag and SetGunNull clears it.
	/// </summary>
	private bool[] m_gun_use = null; ///< 銃使用状態

	/// <summary>
	/// Suffix that SetDura appends after the durability number. Because it starts empty, the label
	/// shows the bare number until a value is assigned.
	/// </summary>
	public string m_str_percent = string.Empty; ///< %用

	/**
	 * 初期化関数
	 * @param[in] i_next 次へボタン表示状態
	 */
	public void Initialize( bool i_next ) {
		if( m_is_initialize ) {
			return;
		}
		m_is_initialize = true;

		m_base = GameObject.Find( "Equip1" );

		// ボタン初期化
		m_button = new sButton[( int )eButton.NUM];
		
		m_button[0].obj = GameObject.Find( "Equip1_Panel/Btn_Gun1" );
		m_button[0].icon = GameObject.Find( "Equip1_Panel/Btn_Gun1/Gun_Icon1/Gun_Image1" ).GetComponent( "UISprite" ) as UISprite;
		m_button[0].status = GameObject.Find( "Equip1_Panel/Btn_Gun1/Gun_status1/st_num" ).GetComponent( "UISprite" ) as UISprite;
		m_button[0].param = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_Attack/Gun_1" ).GetComponent( "UILabel" ) as UILabel;
		m_button[0].dura = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Dura/Gun_1" ).GetComponent( "UILabel" ) as UILabel;
		m_button[0].bar = GameObject.Find( "Equip1_Panel/Dura_Bar/Bar_Gun1_orange" ).GetComponent( "UISprite" ) as UISprite;
		m_button[0].reload = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_reload/Gun_1" ).GetComponent( "UILabel" ) as UILabel;
		m_button[0].bullet = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Bullet/Gun_1" ).GetComponent( "UILabel" ) as UILabel;
		m_button[0].image = GameObject.Find( "Equip1_Panel/Btn_Gun1/Btn_Item_Gun1" ).GetComponent( "UISprite" ) as UISprite;
		m_button[0].suo = GameObject.Find( "Equip1_Panel/Btn_Gun1/Btn_Item_Gun1_Suo" ).GetComponent( "UISprite" ) as UISprite;
		m_button[1].obj = GameObject.Find( "Equip1_Panel/Btn_Gun2" );
		m_button[1].icon = GameObject.Find( "Equip1_Panel/Btn_Gun2/Gun_Icon2/Gun_Image2" ).GetComponent( "UISprite" ) as UISprite;
		m_button[1].status = GameObject.Find( "Equip1_Panel/Btn_Gun2/Gun_status2/st_num" ).GetComponent( "UISprite" ) as UISprite;
		m_button[1].param = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_Attack/Gun_2" ).GetComponent( "UILabel" ) as UILabel;
		m_button[1].dura = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Dura/Gun_2" ).GetComponent( "UILabel" ) as UILabel;
		m_button[1].bar = GameObject.Find( "Equip1_Panel/Dura_Bar/Bar_Gun2_orange" ).GetComponent( "UISprite" ) as UISprite;
		m_button[1].reload = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_reload/Gun_2" ).GetComponent( "UILabel" ) as UILabel;
		m_button[1].bullet = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Bullet/Gun_2" ).GetComponent( "UILabel" ) as UILabel;
		m_button[1].image = GameObject.Find( "Equip1_Panel/Btn_Gun2/Btn_Item_Gun2" ).GetComponent( "UISprite" ) as UISprite;
		m_button[1].suo = GameObject.Find( "Equip1_Panel/Btn_Gun2/Btn_Item_Gun2_Suo" ).GetComponent( "UISprite" ) as UISprite;
		m_button[2].obj = GameObject.Find( "Equip1_Panel/Btn_Gun3" );
		m_button[2].icon = GameObject.Find( "Equip1_Panel/Btn_Gun3/Gun_Icon3/Gun_Image3" ).GetComponent( "UISprite" ) as UISprite;
		m_button[2].status = GameObject.Find( "Equip1_Panel/Btn_Gun3/Gun_status3/st_num" ).GetComponent( "UISprite" ) as UISprite;
		m_button[2].param = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_Attack/Gun_3" ).GetComponent( "UILabel" ) as UILabel;
		m_button[2].dura = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Dura/Gun_3" ).GetComponent( "UILabel" ) as UILabel;
		m_button[2].bar = GameObject.Find( "Equip1_Panel/Dura_Bar/Bar_Gun3_orange" ).GetComponent( "UISprite" ) as UISprite;
		m_button[2].reload = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_reload/Gun_3" ).GetComponent( "UILabel" ) as UILabel;
		m_button[2].bullet = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Bullet/Gun_3" ).GetComponent( "UILabel" ) as UILabel;
		m_button[2].image = GameObject.Find( "Equip1_Panel/Btn_Gun3/Btn_Item_Gun3" ).GetComponent( "UISprite" ) as UISprite;
		m_button[2].suo = GameObject.Find( "Equip1_Panel/Btn_Gun3/Btn_Item_Gun3_Suo" ).GetComponent( "UISprite" ) as UISprite;
		m_button[3].obj = null;
		m_button[3].icon = GameObject.Find( "Equip1_Panel/Btn_Sub/Sub_Icon/Sub_Image" ).GetComponent( "UISprite" ) as UISprite;
		m_button[3].status = GameObject.Find( "Equip1_Panel/Btn_Sub/Sub_status/st_num" ).GetComponent( "UISprite" ) as UISprite;
		m_button[3].param = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_Attack/Sub_1" ).GetComponent( "UILabel" ) as UILabel;
		m_button[3].dura = null;
		m_button[3].bar = null;
		m_button[3].reload = GameObject.Find( "Equip1_Panel/Sys_Font/Gun_Sub_reload/Sub_1" ).GetComponent( "UILabel" ) as UILabel;
		m_button[3].bullet = null;
		m_button[3].image = GameObject.Find( "Equip1_Panel/Btn_Sub/Btn_Item_Sub" ).GetComponent( "UISprite" ) as UISprite;
		m_button[4].obj = GameObject.Find( "Equip1_Panel/Btn_Sword" );
		m_button[4].icon = GameObject.Find( "Equip1_Panel/Btn_Sword/Sword_Icon/Sword_Image" ).GetComponent( "UISprite" ) as UISprite;
		m_button[4].status = GameObject.Find( "Equip1_Panel/Btn_Sword/Sword_status/st_num" ).GetComponent( "UISprite" ) as UISprite;
		m_button[4].param = GameObject.Find( "Equip1_Panel/Sys_Font/Sword/Sword_Speed" ).GetComponent( "UILabel" ) as UILabel;
		m_button[4].dura = GameObject.Find( "Equip1_Panel/Sys_Font/Sword/Sword_Dura" ).GetComponent( "UILabel" ) as UILabel;
		m_button[4].bar = GameObject.Find( "Equip1_Panel/Dura_Bar/Bar_Sword_orange" ).GetComponent( "UISprite" ) as UISprite;
		m_button[4].reload = null;
		m_button[4].bullet = null;
		m_button[4].image = GameObject.Find( "Equip1_Panel/Btn_Sword/Btn_Item_Sword" ).GetComponent( "UISprite" ) as UISprite;
		m_button[5].obj = GameObject.Find( "Equip1_Panel/Btn_Guard" );
		m_button[5].icon = GameObject.Find( "Equip1_Panel/Btn_Guard/Guard_Icon/Guard_Image" ).GetComponent( "UISprite" ) as UISprite;
		m_button[5].status = GameObject.Find( "Equip1_Panel/Btn_Guard/Guard_status/st_num" ).GetComponent( "UISprite" ) as UISprite;
		m_button[5].param = GameObject.Find( "Equip1_Panel/Sys_Font/Guard/Guard_Speed" ).GetComponent( "UILabel" ) as UILabel;
		m_button[5].dura = GameObject.Find( "Equip1_Panel/Sys_Font/Guard/Guard_Dura" ).GetComponent( "UILabel" ) as UILabel;
		m_button[5].bar = GameObject.Find( "Equip1_Panel/Dura_Bar/Bar_Guard_orange" ).GetComponent( "UISprite" ) as UISprite;
		m_button[5].reload = null;
		m_button[5].bullet = null;
		m_button[5].image = GameObject.Find( "Equip1_Panel/Btn_Guard/Btn_Item_Guard" ).GetComponent( "UISprite" ) as UISprite;
		// Must follow the GUN1 bar lookup above. The scale read here is the full width that every
		// later Setbar call shrinks from.
		m_scale = m_button[( int )eButton.GUN1].bar.transform.localScale;

		m_gun_use = new bool[3];
		for( int i = 0; i < 3; ++i ) {
			m_gun_use[i] = false;
		}

		GameObject system = GameObject.Find( "System/Scene" );
		for( int i = 0; i < ( int )eButton.NUM; ++i ) {
			UICommon.SetButtonMessage( m_button[i].obj, system, "ClickButton" );
		}

		// 戻るボタン用のGameObject取得
		m_button_back = GameObject.Find( "Equip1_Panel/Btn_Back" );
		// おすすめアイテム用のGameObject取得
		m_button_recommend = GameObject.Find( "Equip1_Panel/Btn_Osusu" );
		// 戻る、おすすめボタンにメッセージ登録
		UICommon.SetButtonMessage( m_button_back, system, "ClickButton" );
		UICommon.SetButtonMessage( m_button_recommend, system, "ClickButton" );

		// ゲーム開始用のGameObject取得
		m_button_start = GameObject.Find( "Equip1_Panel/Btn_Start" );
		UICommon.ButtonControl( m_button_start, i_next );
		// ゲーム開始ボタンにメッセージ登録
		if( i_next ) {
			// The start button's click is only routed to the scene when i_next is true. m_next
			// keeps this choice so that later collision toggling stays consistent with it.
			UICommon.SetButtonMessage( m_button_start, system, "ClickButton" );
		}

		m_next = i_next;
	}

	/**
	 * 銃使用取得
	 * @param[in] i_index 銃インデックス
	 * @return 銃使用状態
	 */
	public bool IsUseGun( int i_index ) {
		// Only indices 0 to 2 have a flag. Any other index, including SUB, returns false instead
		// of reading outside the array.
		if( i_index < 0 || 3 <= i_index ) {
			return false;
		}
		return m_gun_use[i_index];
	}

	/**
	 * 装備情報消去
	 * @param[in] i_index 対象インデックス
	 */
	public void SetGunNull( int i_index ) {
		// Accepts indices 0 to SUB (3), which covers the three guns and the sub weapon. For SUB,
		// the durability, bar and bullet setters return early, so only the icon, status, param and
		// reload fields are cleared.
		if( i_index < 0 || ( int )eButton.SUB < i_index ) {
			return;
		}
		// An empty name hides the icon and status sprites, the numeric labels show "0", and the
		// bar collapses to zero width.
		SetIcon( i_index, string.Empty );
		SetStatus( i_index, string.Empty );
		SetParam( i_index, 0 );
		SetDura( i_index, 0 );
		Setbar( i_index, 0 );
		SetReload( i_index, 0 );
		SetBullet( i_index, 0 );
		// SUB has no entry in m_gun_use, so the flag changes only for indices 0 to 2.
		if( 0 <= i_index && i_index < ( int )eButton.SUB ) {
			m_gun_use[i_index] = false;
		}
	}

	/**
	 * 銃情報設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_gun 銃データ
	 */
	public void SetGun( int i_index, Gun i_gun ) {
		if( i_index < 0 || ( int )eButton.SUB < i_index ) {
			return;
		}
		SetIcon( i_index, i_gun.IconName );
		SetStatus( i_index, i_gun.StatusIconName );
		SetParam( i_index, i_gun.AttackPower );
		// Weapons with inexhaustive durability show full (1). Otherwise the ratio is now/max; for
		// example, 30/120 gives 0.25, which shows "25" plus m_str_percent and a bar at a quarter
		// of the full width.
		float durability = 0;
		if( i_gun.DurabilityInexhaustive ) {
			durability = 1;
		} else {
			durability = ( float )i_gun.NowDurabilityPoint / ( float )i_gun.MaxDurabilityPoint;
		}
		// The cast truncates, so a ratio of 0.999 shows 99 rather than 100.
		SetDura( i_index, ( int )( durability * 100 ) );
		Setbar( i_index, durability );
		SetReload( i_index, i_gun.MaxLoadedNum );
		SetBullet( i_index, i_gun.RemainedNum );
		if( 0 <= i_index && i_index < ( int )eButton.SUB ) {
			m_gun_use[i_index] = true;
		}
	}

	/**
	 * 刀情報設定
	 * @param[in] i_sword 刀データ
	 */
	public void SetSword( Sword i_sword ) {
		// A sword always fills the SWORD slot. Reload and bullet are not set because that slot has
		// no such labels.
		SetIcon( ( int )eButton.SWORD, i_sword.IconName );
		SetStatus( ( int )eButton.SWORD, i_sword.StatusIconName );
		SetParam( ( int )eButton.SWORD, i_sword.AttackPower );
		float durability = 0;
		if( i_sword.DurabilityInexhaustive ) {
			durability = 1;
		} else {
			durability = ( float )i_sword.NowDurabilityPoint / ( float )i_sword.MaxDurabilityPoint;
		}
		SetDura( ( int )eButton.SWORD, ( int )( durability * 100 ) );
		Setbar( ( int )eButton.SWORD, durability );
	}

	/**
	 * シールド情報設定
	 * @param[in] i_guard シールドデータ
	 */
	public void SetGuard( Guard i_guard ) {
		SetIcon( ( int )eButton.GUARD, i_guard.IconName );
		SetStatus( ( int )eButton.GUARD, i_guard.StatusIconName );
		// For a guard, the param label shows DefensePower instead of an attack value.
		SetParam( ( int )eButton.GUARD, i_guard.DefensePower );
		float durability = 0;
		if( i_guard.DurabilityInexhaustive ) {
			durability = 1;
		} else {
			durability = ( float )i_guard.NowDurabilityPoint / ( float )i_guard.MaxDurabilityPoint;
		}
		SetDura( ( int )eButton.GUARD, ( int )( durability * 100 ) );
		Setbar( ( int )eButton.GUARD, durability );
	}

	/**
	 * アイコン設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_name アイコン名
	 */
	public void SetIcon( int i_index, string i_name ) {
		// A null or empty name only disables the sprite and leaves its previous spriteName in
		// place. Any other name enables the sprite and applies the name.
		if( i_name == null || i_name == string.Empty ) {
			m_button[i_index].icon.enabled = false;
		} else {
			m_button[i_index].icon.enabled = true;
			m_button[i_index].icon.spriteName = i_name;
		}
	}

	/**
	 * ステータスアイコン設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_name ステータスアイコン名
	 */
	public void SetStatus( int i_index, string i_name ) {
		if( i_name == null || i_name == string.Empty ) {
			m_button[i_index].status.enabled = false;
		} else {
			m_button[i_index].status.enabled = true;
			m_button[i_index].status.spriteName = i_name;
		}
	}

	/**
	 * 攻撃力設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_param 攻撃力
	 */
	public void SetParam( int i_index, int i_param ) {
		// There is no index check here because every slot has a param label.
		m_button[i_index].param.text = i_param.ToString();
	}

	/**
	 * 耐久値設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_dura 耐久値
	 */
	public void SetDura( int i_index, int i_dura ) {
		// SUB has no durability label, so the call is ignored for that slot.
		if( i_index == ( int )eButton.SUB ) {
			return;
		}
		m_button[i_index].dura.text = i_dura.ToString() + m_str_percent;
	}

	/**
	 * バー設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_scale バースケール値
	 */
	public void Setbar( int i_index, float i_scale ) {
		if( i_index == ( int )eButton.SUB ) {
			return;
		}
		// Clamps the ratio to the 0..1 range, so 1.3 becomes 1 and -0.2 becomes 0. Only x is
		// scaled, so the bar's height and depth stay at their m_scale values.
		float scale = i_scale;
		if( i_scale < 0 ) {
			scale = 0;
		} else if( 1 < i_scale ) {
			scale = 1;
		}
		Vector3 localScale = m_scale;
		localScale.x *= scale;
		m_button[i_index].bar.transform.localScale = localScale;
	}

	/**
	 * リロード数設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_reload リロード数
	 */
	public void SetReload( int i_index, int i_reload ) {
		// Only the three gun slots and SUB have a reload label.
		if( i_index == ( int )eButton.SWORD || i_index == ( int )eButton.GUARD ) {
			return;
		}
		m_button[i_index].reload.text = i_reload.ToString();
	}

	/**
	 * 弾数設定
	 * @param[in] i_index 対象インデックス
	 * @param[in] i_bullet 弾数
	 */
	public void SetBullet( int i_index, int i_bullet ) {
		// Only the three gun slots have a bullet label.
		if( i_index == ( int )eButton.SUB || i_index == ( int )eButton.SWORD || i_index == ( int )eButton.GUARD ) {
			return;
		}
		m_button[i_index].bullet.text = i_bullet.ToString();
	}

	/**
	 * 表示状態設定
	 * @param[in] i_active 表示状態
	 */
	public void SetActive( bool i_active ) {
		// Shows or hides the whole Equip1 hierarchy found in Initialize, including all of its
		// children.
		m_base.SetActiveRecursively( i_active );
	}

	/**
	 * 装備画像 活性化
	*/
	public void Activate(){
		// Resets the image sprite name to "Btn_Equip" on every slot except SUB, which is skipped.
		for( int i = 0; i < ( int )eButton.NUM; ++i ){
			if( i == ( int )eButton.SUB ) {
				continue;
			}
			m_button[i].image.spriteName = "Btn_Equip";
		}
	}

    /** 銃2、銃3のボタンを表示状態にする.
       * @param[in] i_index 番号.
       */
    public void SetDeactiveButton(int i_index){
      // Only GUN2 and GUN3 respond; any other index is ignored. Despite the method's name, this
      // activates the slot's whole object tree.
      if(i_index != (int)eButton.GUN2 && i_index != (int)eButton.GUN3) {
        return;
      }
      m_button[i_index].obj.SetActiveRecursively(true);
    }

	/**
	 * 入力状態設定
	 * @param[in] i_valid 表示状態
	 */
	public void SetButtonCollision( bool i_valid ) {
		// Toggles input on all six slot objects, then on the back and recommend buttons.
		for( int i = 0; i < ( int )eButton.NUM; ++i ) {
			UICommon.ButtonControlCollision( m_button[i].obj, i_valid );
		}
		UICommon.ButtonControlCollision(m_button_back,i_valid);
		UICommon.ButtonControlCollision(m_button_recommend,i_valid);
		// The start button is toggled only if Initialize registered it, which m_next records.
		if(m_next){
			UICommon.ButtonControlCollision( m_button_start, i_valid );
		}
	}

	/**
	 * 入力状態設定
	 * @param[in] i_valid 表示状態
	 */
	public void SetEquipButtonCollision( eButton i_button,bool i_valid ) {
		// The enum value is used directly as the array index.
		UICommon.ButtonControlCollision( m_button[( uint )i_button].obj, i_valid );
	}

	/**
	 * 色設定
	 * @param[in] i_color 色
	 */
	public void SetEquipButtonColor( eButton i_button,Color i_color ) {
		// A slot without an obj returns early without a change. Otherwise the first UISprite that
		// GetComponentInChildren finds on the object or its children is tinted.
		if( m_button[( uint )i_button].obj == null ) {
			return;
		}
		UISprite sprite = m_button[( uint )i_button].obj.GetComponentInChildren<UISprite>();
		if( sprite != null ) {
			 sprite.color = i_color;
		}
	}
	
	/**
	 * 入力状態設定
	 * @param[in] i_valid 表示状態
	 */
	public void SetBackButtonCollision( bool i_valid ) {
		UICommon.ButtonControlCollision( m_button_back, i_valid );
	}

	/**
	 * 色設定
	 * @param[in] i_color 色
	 */
	public void SetBackButtonColor( Color i_color ) {
		// Same pattern as SetEquipButtonColor: with no object it does nothing, and otherwise it
		// tints the first UISprite found.
		if( m_button_back == null ) {
			return;
		}
		UISprite sprite = m_button_back.GetComponentInChildren<UISprite>();
		if( sprite != null ) {
			sprite.color = i_color;
		}
	}

	/**
	 * 入力状態設定
	 * @param[in] i_valid 表示状態
	 */
	public void SetRecommendButtonCollision( bool i_valid ) {
		UICommon.ButtonControlCollision( m_button_recommend, i_valid );
	}

	/**
	 * 色設定
	 * @param[in] i_color 色
	 */
	public void SetRecommendButtonColor( Color i_color ) {
		if( m_button_recommend == null ) {
			return;
		}
		UISprite sprite = m_button_recommend.GetComponentInChildren<UISprite>();
		if( sprite != null ) {
			sprite.color = i_color;
		}
	}
	
	/// <summary>
	/// Tints the slot's image sprite with c and enables or disables its suo sprite according to b.
	/// It returns without a change when the slot has no image sprite.
	/// </summary>
	public void SetQTSButtonColor(eButton i, Color c, bool b)
	{
		if(m_button[(int)i].image == null)
		{
			return;
		}
		
		m_button[(int)i].image.color = c;
		m_button[(int)i].suo.enabled = b;
	}
}
