/*
 * Registers a player's GCM push registration ID with the server. request sends the user ID,
 * registration ID and isAndroid flag by GET, and no response is parsed.
 */
using UnityEngine;
using System;

// Gcm用登録ID設定
class setGcmRegistration : gameAPI
{
	// リクエスト用データ定義
	public struct requestData
	{
		// プレイヤーID
		public string userId;
		// RegistrationId
		public string registrationId;
		// isAndroid
		public char isAndroid;
	}

	// コンストラクタ
	public setGcmRegistration()
	{

	}

	// リクエスト
	public void request(requestData i_Data)
	{
		// 引数のnullチェック
		if (i_Data.userId == null)
		{
			throw new Exception("unavailable null input");
		}
		// 必要なパラメータを設定
		m_Param["userId"] = i_Data.userId;
		m_Param["registrationId"] = i_Data.registrationId;
		// isAndroid is a single char stored as is. registrationId is not null-checked, unlike
		// userId.
		m_Param["isAndroid"] = i_Data.isAndroid;
		// リクエストする
		string url = getUrl("/gcmApi/setGcmRegistration.php");

		base.request(url, Http.WWWConnector.HttpMethod.GET);
	}
}
