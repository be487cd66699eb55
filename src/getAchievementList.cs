using UnityEngine;

/// <summary>
/// 実績情報取得
/// </summary>
public class getAchievementList : gameAPI{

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
		public bool isClear;	// 0:未クリア　1:クリア済み
	}
		


	[System.Serializable]
	public struct responseData 
	{


		/// <summary>
		/// 実績数
		/// </summary>
		public uint count;
		/// <summary>
		/// リスト一覧
		/// </summary>
		public achievementData[] achieveList;
	}
	
	
	/* リクエスト */
	
	public void request( string i_UserId)
	{
		// A null user id throws before any request is sent.
		if (i_UserId == null){
			/* UserId取得不可能時の処理 */
			throw new System.Exception("unavailable null input");
		}
		
		m_Param[ "userId" ] = i_UserId;         // ユーザID


		var url = getUrl ("/achievementApi/getAchievementList.php");
		
		base.request (url , Http.WWWConnector.HttpMethod.GET);
	}
	
	
	/* レスポンス */

	/// <summary>
	/// レスポンス
	/// </summary>
	/// <returns>The response.</returns>
	public responseData getResponse()
	{
		responseData output = new responseData ();

		// レスポンスを共通クラスで解析済みのデータ構造を貰う
		getJsonData ();


		// The server sends counts and flags as strings; a missing or non-numeric count throws
		// here.
		output.count = uint.Parse((string)m_Data["count"]); // 件数

		// When the count is zero, achieveList stays null.
		if (output.count != 0) // 件数が0個の場合はアクセスしない
		{

			output.achieveList = new achievementData[output.count];

			// 取得結果格納
			for (int i = 0; i < output.count; i++)
			{
				output.achieveList [i].achievementId = (string)m_Data ["list"] [i] ["achievementId"]; // 実績ID
				output.achieveList [i].count = int.Parse((string)m_Data["list"] [i] ["count"]); ;  // 進捗数
				// Only "0" means not cleared; any other string counts as cleared.
				output.achieveList [i].isClear = (string)m_Data ["list"] [i] ["isClear"] == "0" ? false : true; ; // クリアフラグ
			}
		}
		
		return output;
	}
}
