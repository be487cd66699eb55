/*
 * Registers this component with Gaia in Start so the overridden GetCoin receives coin results,
 * keeps the most recent one in mGetCoin, and getGetCoinResult reads the count from it, returning
 * -1 until a result has arrived.
 */
using UnityEngine;

/**
 * @brief GaiaCallback.Result_GetCoin をGaia.SetCallback()を使ってもらってくるサンプル
 */
public class CGetCoin : GaiaCallbackMonoBehaviour
{
    /// <summary>
    /// コイン取得結果
    /// </summary>
    private GaiaCallback.Result_GetCoin mGetCoin	= null;

    // 初期化
    void Awake()
    {
		
		mGetCoin	= null;
      
    }
    void Start()
    {
		Gaia.SetCallback( this );
    }

    /// <summary>
    /// コイン取得結果通知に対する処理
    /// </summary>
    /// <param name="iResult"></param>
    override protected void GetCoin( GaiaCallback.Result_GetCoin iResult )
    {
        mGetCoin	= iResult;
    }

    /// <summary>
    /// 取得したコイン数を返す。結果未受信の場合は-1。
    /// </summary>
    public int getGetCoinResult()
    {

		if(mGetCoin == null){ return -1; }

		int coinData;
		coinData = mGetCoin.GetCoin();

        return coinData; 
    }
}
