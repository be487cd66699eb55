/*
 * Requests the newest iOS and Android version strings without adding parameters of its own, then
 * reads both strings from the decoded reply.
 */
using UnityEngine;
using LitJson;
using Http;

internal class getReleaseVersion : gameAPI
{
	public struct responseData
	{
		public string iOS;			// iOSの最新バージョン
		public string Android;		// Androidの最新バージョン
	}

	public getReleaseVersion() : base()
	{
	}

	public void request()
	{
		string Url = getUrl("/versionApi/getReleaseVersion.php");
        Debug.LogError(Url);
		// Any keys left in m_Param from earlier use of this instance are still sent.
		base.request(Url, HttpMethod.GET);
	}

	public responseData getResponse()
	{
		responseData ret = new responseData();

		// 共通処理
		getJsonData();

		// バージョンの値を取得
		ret.iOS = (string)m_Data["iOS"];	// iOSの最新バージョン
		ret.Android = (string)m_Data["Android"];	// Androidの最新バージョン

		return ret;
	}
}
