/*
 * Base class for the game's server calls. It prefixes each path with the configured server
 * address. On top of the connector's transport and decode checks, it treats a reply as failed
 * unless its top-level result field is 0.
 */
using UnityEngine;
using LitJson;
using Http;

public class gameAPI : WWWConnector
{
    public gameAPI()
        : base()
    {
    }

    public override void request(string i_Url, HttpMethod i_Method)
    {
        base.request(i_Url, i_Method);
    }

    public override bool isComplete()
    {
        return base.isComplete();
    }

    public override bool isError()
    {
        bool flg = false;
        try
        {
            // base.isError runs twice here; the second call does not decode again, because the
            // reply is cached after the first.
            Debug.Log("gameAPI.cs isError() base.isError()= " + base.isError());
            if (!base.isError())
            {
                // result is read as a JSON integer, unlike the string fields elsewhere; if it is
                // missing or of another type, the cast throws and the catch reports an error.
                int result = (int)m_Data["result"];

                if (result == 0)
                {
                    flg = false;
                }
                else
                {
                    flg = true;
                }
            }
            else
            {
                flg = true;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("error message is: " + e.Message);
            flg = true;
        }

        return flg;
    }

    public override int GetErrorCode
    {
        get
        {
            int ret;
            ret = base.GetErrorCode;

            // A transport or decode failure takes precedence; the server's result is returned only
            // when neither occurred.
            if(ret != 0)
            {
                return ret;
            }

            return (int)m_Data["result"];
        }
    }

    public override string GetErrorMessage
    {
        get
        {
            return base.GetErrorMessage;
        }
    }

    public string getUrl(string i_Str)
    {
        return GlobalDefine.GetInstance().ServerAddress + i_Str;
    }
	/// <summary>
	/// JSONを解析してエラーコードを返すだけの関数.
	/// ログインボーナスの受け取りのような
	/// resultの内容を即時利用する場合に使用する
	/// </summary>
	/// <returns>結果の取得</returns>
	public int getResult()
	{
        // Returns the server's result code straight away, for callers that act on it without
        // calling isError first.
        getJsonData();
        return GetErrorCode;
	}
}
