using UnityEngine;

/// <summary>
/// Gun stats loaded by id from item master data (ItemDataGun); durability fields come from
/// Durability. A shot takes one loaded bullet and one durability point; Reload fills the magazine
/// from the remaining bullets, which never run out when the item's remaining number is 0 or less.
/// </summary>
public class Gun : Durability{

	/// <summary>
	/// 銃の種類。ItemDataGun の Type 列の値 (0 から)。
	/// </summary>
	public enum Type
	{
		HandGun = 0,		//ハンドガン
		AssaultRifle,		//アサルトライフル
		ShotGun,			//ショットガン
		PiyoGun,			//ピヨガン
		SBHandGun,			//雪玉ハンドガン
		SBAssaultGun,		//雪玉アサルトガン
		SBShotGun,			//雪玉ショットガン
	}

	//攻撃範囲 100 で照準 1 倍 (80 単位)、当たり判定の半径 0.5
	private const float ATTACK_RANGE_BASE = 100.0f;
	private const float WIDTH_PER_RADIUS_RATE = 0.5f;

	public string	m_id = string.Empty;				//銃ID
	public int		m_slot = -1;						//装備スロット番号
	public Type		m_gun_type = Type.HandGun;			//銃の種類
	public float	m_width = 0.0f;						//当たり判定の半径
	public string	m_icon_name = string.Empty;			//持っている銃のアイコン名
	public string	m_status_icon_name = string.Empty;	//持っている銃のステータスアイコン名

	private int		m_effect_type;						//武器特殊効果
	private int		m_attack_power;						//攻撃力
	private int		m_max_loaded_num;					//装填数
	private int		m_now_loaded_num;					//現在の装填数
	private int		m_remained_num;						//残弾数
	private bool	m_inexhaustive;						//弾無限フラグ
	private float	m_interval;							//連射間隔(秒)
	private float	m_target_radius_rate;				//照準の大きさの倍率

	public string IconName { get { return m_icon_name; } }
	public string StatusIconName { get { return m_status_icon_name; } }
	public int AttackPower { get { return m_attack_power; } }
	public int EffectType { get { return m_effect_type; } }
	public Type GunType { get { return m_gun_type; } }
	public int MaxLoadedNum { get { return m_max_loaded_num; } }
	public int NowLoadedNum { get { return m_now_loaded_num; } set { m_now_loaded_num = value; } }
	public int RemainedNum { get { return m_remained_num; } }
	public bool Inexhaustive { get { return m_inexhaustive; } }
	public float Interval { get { return m_interval; } }
	public float TargetRadiusRate { get { return m_target_radius_rate; } }

	/// <summary>
	/// 照準の色。特殊効果のある銃は赤、ほかは白。
	/// </summary>
	public Color TargetColor
	{
		get { return ( m_effect_type == 0 ) ? Color.white : Color.red; }
	}

	/// <summary>
	/// 初期化。全ての値を未設定に戻す。
	/// </summary>
	public void Initialize()
	{
		m_id = string.Empty;
		m_slot = -1;
		m_gun_type = Type.HandGun;
		m_width = 0.0f;
		m_icon_name = string.Empty;
		m_status_icon_name = string.Empty;
		m_effect_type = 0;
		m_attack_power = 0;
		m_max_loaded_num = 0;
		m_now_loaded_num = 0;
		m_remained_num = 0;
		m_inexhaustive = false;
		m_interval = 0.0f;
		m_target_radius_rate = 0.0f;
		m_max_durability_point = 0;
		m_now_durability_point = 0;
		m_durability_inexhaustive = false;
	}

	//耐久値指定ロード
	public bool SetParam(ItemDataManager i_mng, string i_id, int i_slot, int i_now_durability )
	{
		// Null, empty or unknown ids return false and leave every field unchanged.
		if( i_mng == null || i_id == null || i_id == string.Empty )return false;
		ItemDataGun item = i_mng.GetItemListEntity(0 , i_id) as ItemDataGun;
		if (item == null)
		{
			return false;
		}

		m_id = item.m_id;								//銃のid
		m_slot = i_slot;								//スロット

		m_max_durability_point = item.m_durability;		//耐久値を設定

		//不壊の場合は耐久値を１にして、不壊フラグを立てる
		if (m_max_durability_point <= 0)
		{
			m_max_durability_point = 1;
			m_durability_inexhaustive = true;
		}

		//耐久値は指定の値 (as Sword.SetParam with a durability: not clamped to the maximum)
		m_now_durability_point = i_now_durability;

		m_effect_type = item.m_effect_type;				//武器特殊効果
		m_gun_type = (Type)item.m_type;					//銃の種類
		m_attack_power = item.m_attack_power;			//攻撃力
		m_interval = item.m_auto_speed;					//オート時間 = 連射間隔

		//弾数。残数が0以下の銃は弾が尽きない
		m_max_loaded_num = item.m_max_loaded_num;
		m_now_loaded_num = m_max_loaded_num;			//装填済みで開始
		m_remained_num = item.m_remained_num;
		m_inexhaustive = false;
		if (m_remained_num <= 0)
		{
			m_remained_num = 0;
			m_inexhaustive = true;
		}

		//攻撃範囲から照準と当たり判定の大きさ
		m_target_radius_rate = item.m_attack_range / ATTACK_RANGE_BASE;
		m_width = m_target_radius_rate * WIDTH_PER_RADIUS_RATE;

		m_icon_name = item.m_icon;						//usable用銃アイコン
		m_status_icon_name = item.m_status;				//status用銃アイコン

		return true;
	}

	/// <summary>
	/// 1発撃つ。装填数が0なら撃たない。撃つと装填数と耐久値が1減る。
	/// Returns whether a loaded shot is left afterwards (false: the magazine is empty now, or was).
	/// </summary>
	public bool Fire()
	{
		if( m_now_loaded_num <= 0 )
		{
			return false;
		}

		m_now_loaded_num--;
		DecDurability();

		return m_now_loaded_num > 0;
	}

	/// <summary>
	/// リロード。残弾から装填数の最大まで込める (弾無限なら残弾は減らない)。
	/// </summary>
	public void Reload()
	{
		int need = m_max_loaded_num - m_now_loaded_num;
		if( need <= 0 )
		{
			return;
		}

		if( !m_inexhaustive )
		{
			if( need > m_remained_num )
			{
				need = m_remained_num;
			}
			m_remained_num -= need;
		}
		m_now_loaded_num += need;
	}

	/// <summary>
	/// 使用可能数がゼロのときのみ弾を使用可能にする（チャレンジ処理）: with no loaded and no
	/// remaining bullets the magazine is filled again.
	/// </summary>
	public void ResetBulletNum()
	{
		if( m_now_loaded_num > 0 || m_remained_num > 0 || m_inexhaustive )
		{
			return;
		}

		m_now_loaded_num = m_max_loaded_num;
	}
}
