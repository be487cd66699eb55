/*
 * Asks the server whether the client version is current. request sends the user, version, stage
 * and platform through the shared connector. Once the call is done, getResponse reads the newest
 * version and a list of update URLs from the decoded reply.
 */
using UnityEngine;
using Http;
using LitJson;
/// <summary>
/// バージョンチェック
/// </summary>
internal class checkVersion : gameAPI
{
	/// <summary>
	/// クライアントが使用しているプラットフォーム
	/// </summary>
	public enum EPlatform
	{
		iOS,
		Android,
	}

	/// <summary>
	/// リクエストに使用するデータ
	/// </summary>
	public struct requestData
	{
		public string userId;				// ユーザＩＤ
		public string version;				// バージョン
        public string stageName;			// ステージ名
        public EPlatform platform;			// プラットフォーム
	}

	/// <summary>
	/// 帰ってくるデータ
	/// </summary>
	public struct responseData
	{
		public string newVersion;			// 最新バージョン
		public uint urlCount;				// 最新アプリのアップデート用URLの数
		public string[] urlList;			// 最新アプリのアップデート用URLリスト
	}

	public checkVersion() : base()
	{
	}

	/// <summary>
	/// リクエストを送る
	/// </summary>
	public void request(requestData i_Data)
	{
		// Only userId and version are required; a null stageName is still sent, as a null value.
		if (i_Data.userId == null || i_Data.version == null)
		{
			throw new System.Exception("unavailable null input");
		}

		m_Param["userId"] = i_Data.userId;
		m_Param["version"] = i_Data.version;
        m_Param["stageName"] = i_Data.stageName;
        m_Param["platform"] = i_Data.platform;

		string Url = getUrl("/versionApi/checkVersion.php");
		base.request(Url, HttpMethod.GET);
	}

	/// <summary>
	/// リクエストの結果データを受け取る
	/// </summary>
	/// <returns>データ</returns>
	public responseData getResponse()
	{
		responseData ret = new responseData();

		// 共通処理
		getJsonData();

        ret.newVersion = (string)m_Data["newVersion"];
        // The count arrives as a JSON string and drives the copy loop; when it is 0, urlList stays
        // null rather than becoming an empty array. Call this only after isError returns false,
        // because m_Data is null when decoding failed.
        ret.urlCount = uint.Parse((string)m_Data["urlCount"]);

        // URLがない場合
        if (ret.urlCount == 0)
        {
            return ret;
        }
        else
        {
            ret.urlList = new string[ret.urlCount];

            // URLリストを設定
            for (int i = 0; i < ret.urlCount; i++)
            {
                ret.urlList[i] = (string)m_Data["urlList"][i];
            }
        }

		return ret;
	}
}
