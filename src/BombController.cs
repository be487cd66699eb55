using UnityEngine;

/// <summary>
/// 爆弾コントローラ. Counts the two kinds of bomb the player can throw in a stage:
/// barrel bombs (ドラム缶爆弾), the bombs owned on the server (hundreds of GameDataManager.BombCharge),
/// whose use is counted in GameDataManager.BombUseCount for the result; and help bombs (応援爆弾),
/// one from the helper of this stage (GameDataManager.HelperID, use counted in HelperUseCount)
/// plus the bought ones kept in PlayerPrefs "BombCount".
/// </summary>
public class BombController : MonoBehaviour
{
	private const string	BOMB_COUNT_KEY		= "BombCount";	// 購入した応援爆弾の数
	private const uint		BOMB_CHARGE_UNIT	= 100;			// BombCharge の百の位が爆弾の数

	private int		m_barrel_bomb_num = 0;		// ドラム缶爆弾の数
	private int		m_help_bomb_num = 0;		// 応援爆弾の数
	private bool	m_has_helper_bomb = false;	// 助っ人の応援爆弾が残っているか

	/// <summary>
	/// 初期化: takes the counts for this stage.
	/// </summary>
	public void Initialize()
	{
		GameDataManager game_data = GameDataManager.GetInstance();

		m_barrel_bomb_num = (int)( game_data.BombCharge / BOMB_CHARGE_UNIT );

		m_has_helper_bomb = ( game_data.HelperID != null && game_data.HelperID.Length > 0 );
		game_data.HelperUseCount = 0;	// the helper's bomb is counted per stage
		m_help_bomb_num = PlayerPrefs.GetInt( BOMB_COUNT_KEY );
		if( m_has_helper_bomb ) {
			m_help_bomb_num++;
		}
	}

	/// <summary>
	/// 応援爆弾を1つ追加 (a bought one: the buyer has already added it to PlayerPrefs "BombCount")
	/// </summary>
	public void AddBomb()
	{
		m_help_bomb_num++;
	}

	/// <summary>
	/// ドラム缶爆弾使用
	/// </summary>
	public void UseBarrelBomb()
	{
		if( m_barrel_bomb_num <= 0 ) {
			return;
		}
		m_barrel_bomb_num--;
		GameDataManager.GetInstance().BombUseCount++;
	}

	/// <summary>
	/// ドラム缶爆弾使用可能数取得
	/// </summary>
	public int GetBarrelBombNum()
	{
		return m_barrel_bomb_num;
	}

	/// <summary>
	/// 応援爆弾使用: the helper's bomb goes first, then the bought ones.
	/// </summary>
	public void UseHelpBomb()
	{
		if( m_help_bomb_num <= 0 ) {
			return;
		}
		m_help_bomb_num--;

		if( m_has_helper_bomb ) {
			m_has_helper_bomb = false;
			GameDataManager.GetInstance().HelperUseCount++;
		} else {
			PlayerPrefs.SetInt( BOMB_COUNT_KEY, PlayerPrefs.GetInt( BOMB_COUNT_KEY ) - 1 );
		}
	}

	/// <summary>
	/// 応援爆弾使用可能数取得
	/// </summary>
	public int GetHelpBombNum()
	{
		return m_help_bomb_num;
	}
}
