using UnityEngine;


/// <summary>
/// 実績データセット
/// </summary>
public class setAchievementList : gameAPI {
	/* リクエスト */

	/// <summary>
	/// 実績
	/// </summary>

	[System.Serializable]
	public struct achievementData
	{
		/// <summary>
		/// 実績ID
		/// </summary>
		public string achievementId;
		/// <summary>
		/// 進捗数
		/// </summary>
		public int count;
		/// <summary>
		/// クリア済みか？
		/// </summary>
		public int isClear;	// 0:未クリア　1:クリア済み
	}
		
	/// <summary>
	/// リクエストデータ
	/// </summary>
	public struct requestData
	{
		/// <summary>
		/// ユーザID
		/// </summary>
		public string userId; // ユーザID

		/// <summary>
		/// 実績一覧
		/// </summary>
		public achievementData[] list; // 実績一覧
	}

	/// <summary>
	/// Request this instance.
	/// </summary>
	/// <param name="i_Data">Request data.</param>
	public void request( requestData i_Data )
	{
		// Both the user id and the list are required; a null throws before sending.
		if( i_Data.userId == null || i_Data.list == null ){
			/* UserId取得不可能時の処理 */
			throw new System.Exception("unavailable null input");
		}
		
		m_Param[ "userId" ] = i_Data.userId; // ユーザID
		
		// The array goes into the parameters as it is, and gameAPI decides how it is encoded.
		m_Param [ "list" ] = i_Data.list; // 実績リスト
		
		
		var url = getUrl ("/achievementApi/setAchievementList.php");
		
		base.request (url , Http.WWWConnector.HttpMethod.GET);
	}

}
