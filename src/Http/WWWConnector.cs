/*
 * Sends a parameter dictionary to a server as one encoded query value and decodes the reply into
 * LitJson data. Callers fill m_Param, call request, poll isComplete until the HTTP request is
 * done, then call isError, which runs getJsonData to decode the reply and cache it in m_Data.
 * Request and reply use the same encoding: JSON text, then UTF-8 bytes, then Base64, then URL
 * escaping; the reply is unwound in reverse. Decode failures are caught and recorded in
 * m_errorCode rather than thrown. Parameters persist across requests until they are removed or
 * cleared.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Text;

using LitJson;

namespace Http
{
    public class WWWConnector
    {
        public enum HttpMethod
        {
            POST,
            GET,
        }

        /// <summary>
        /// The last request sent; it is null until request is first called, and isComplete treats
        /// that as finished.
        /// </summary>
        protected HTTP.Request m_Www;
        /// <summary>
        /// Decoded reply, cached by getJsonData and reset to null by each request; it stays null
        /// when decoding fails.
        /// </summary>
        protected JsonData m_Data;
        protected eErrorCode m_errorCode;

        /// <summary>
        /// Serialized as one JSON object on every request; request never clears it, so keys from an
        /// earlier call are sent again.
        /// </summary>
        protected Dictionary<string, object> m_Param = new Dictionary<string, object>();
        public Dictionary<string, object> Param
        {
            get { return m_Param; }
            set { m_Param = value; }
        }

        public WWWConnector()
        {
        }

        /// <summary>
        /// JSON文字列を受け取る
        /// </summary>
        /// <returns></returns>
        public string getJsonString()
        {
            return JsonMapper.ToJson(m_Param); // 文字列に変換
        }

        /// <summary>
        /// 最終的なJSONデータ(ヘッダー、ステータス管理、データの3種類）を取得
        /// </summary>
        public void getJsonData()
        {
            // Every failure below, including the request's own exception, ends in the catch and
            // becomes ERR_UNKNOWN_RESPONSE, so callers learn of it through isError rather than an
            // exception.
            try
            {
                // The early return lets isError and getResponse both call this without decoding
                // twice; after a failed decode m_Data is still null, so the next call tries again.
                if (m_Data != null)
                {
                    return;
                }

                if (m_Www == null)
                {
                    throw new System.Exception("no request.");
                }

                if (m_Www.exception != null)
                {
                    throw m_Www.exception;
                }

                if (m_Www.response == null)
                {
                    throw new System.Exception("no response.");
                }

                HTTP.Response res = m_Www.response;

                Debug.Log("Response : " + res.status + " - " + res.Text);

                if (string.IsNullOrEmpty(res.Text))
                {
                    Debug.Log("Response error : " + res.status + " - " + res.Text);
                    throw new System.Exception("Response error : " + res.status + " - " + res.Text);
                }

                string str_response = WWW.UnEscapeURL(res.Text, Encoding.UTF8);

                // The removed pattern is a backslash followed by n, two characters rather than a
                // newline; Base64 decoding would throw on them.
                string s = Encoding.UTF8.GetString(System.Convert.FromBase64String(str_response.Replace("\\n", string.Empty)));

                Debug.Log("data : " + s);

                m_Data = JsonMapper.ToObject(s);

                Debug.Log("m_Data is OK ");
            }
            catch (System.Exception e)
            {
                CustomDebug.Log(e.Message);
                m_errorCode = eErrorCode.ERR_UNKNOWN_RESPONSE;
                return;
            }
        }

        public virtual void request(string i_Url, HttpMethod i_Method)
        {
			// リクエストの初期化
            m_Data = null;
            // Clearing the old reply and code first keeps a previous result from being read as
            // this request's result.
            m_errorCode = eErrorCode.ERR_NONE;

            string Json = getJsonString();		// 要求内容を文字列に変換

            string SendMethod = string.Empty;	// HTTPリクエストの振り方を指定
            switch (i_Method)
            {
                case HttpMethod.POST:
                    SendMethod = "POST";
                    break;
                case HttpMethod.GET:
                    SendMethod = "GET";
                    break;
            }

            // The parameter JSON goes to UTF-8, then Base64, then is URL-escaped so Base64's '+',
            // '/' and '=' survive inside the query string.
            string data = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Json));
            Json = WWW.EscapeURL(data, Encoding.UTF8);
			Debug.Log ("WWWConnector.cs request() method = " + SendMethod + "    i_Url =   " + i_Url + "?data=" + Json);
            // The payload always travels in the ?data= query string, for POST as well as GET; no
            // request body is set here.
            m_Www = new HTTP.Request(SendMethod, i_Url + "?data=" + Json);

            m_Www.Send();
        }

		/// <summary>
		/// リクエストパラメータを追加する
		/// </summary>
		/// <param name="i_Key">リクエストパラメータのキー</param>
		/// <param name="i_Value">リクエストパラメータの値</param>
        public void addParam(string i_Key, object i_Value)
        {
            // Dictionary.Add throws when the key already exists; the derived API classes assign
            // through the indexer instead, which overwrites.
            m_Param.Add(i_Key, i_Value);
        }

		/// <summary>
		/// リクエストパラメータを削除する
		/// </summary>
		/// <param name="i_Key">リクエストパラメータのキー</param>
        public void removeParam(string i_Key)
        {
            m_Param.Remove(i_Key);
        }

		/// <summary>
		/// 全リクエストパラメータを削除する
		/// </summary>
        public void clearParam()
        {
            m_Param.Clear();
        }

		/// <summary>
		/// 通信が終わったかを返す。
		/// </summary>
		/// <returns>true:終わっている false:終わっていない</returns>
        public virtual bool isComplete()
        {
            // Before the first request this reports true, so polling ends at once.
            return m_Www == null ? true : m_Www.isDone;
        }

        public virtual bool isError()
        {
            // Decoding has to run here because decode errors are recorded only when decoding is
            // attempted; any nonzero integer value of the code counts as an error.
            getJsonData();

			// エラー判定
            if ((int)m_errorCode != 0)
			{
                return true;
			}
			else
			{
                return false;
			}
        }

        public virtual int GetErrorCode
        {
            get 
            {
                // An exception on the request takes precedence over m_errorCode and returns a
                // fixed code instead.
                if (m_Www.exception != null)
                {
                    CustomDebug.Log("WWWConnector Exp : " + m_Www.exception.Message);
                    return 2147483646;
                }

                return (int)m_errorCode; 
            }

        }

        public virtual string GetErrorMessage
        {
            get
            {
                // Only the request's exception message is reported; a decode failure sets a code
                // but leaves this empty.
                if (m_Www.exception != null)
                {
                    return m_Www.exception.Message;
                }
 
                return string.Empty;
            }

        }
    }
}
