// Plain stand-in for the Gaia platform SDK's GaiaCallbackMonoBehaviour: the base of a component that
// receives the SDK's asynchronous results once registered with Gaia.SetCallback.
using UnityEngine;
using GaiaCallback;

public class GaiaCallbackMonoBehaviour : MonoBehaviour
{
	protected virtual void PlatformLogin(Result_PlatformLogin iResult) { }
	protected virtual void GetUserBasicInfoSelf(Result_GetUserBasicInfoSelf iResult) { }
	protected virtual void GetCoin(Result_GetCoin iResult) { }
	protected virtual void ApiRequestPost(Result_ApiRequestPost iResult) { }
	protected virtual void ApiRequestGet(Result_ApiRequestGet iResult) { }
	protected virtual void PostScore(Result_PostScore iResult) { }
	protected virtual void GetScore(Result_GetScore iResult) { }

	/// <summary>
	/// Hands one result to the callback of its kind.
	/// </summary>
	internal void Receive(object i_result)
	{
		if (i_result is Result_PlatformLogin) PlatformLogin((Result_PlatformLogin)i_result);
		else if (i_result is Result_GetUserBasicInfoSelf) GetUserBasicInfoSelf((Result_GetUserBasicInfoSelf)i_result);
		else if (i_result is Result_GetCoin) GetCoin((Result_GetCoin)i_result);
		else if (i_result is Result_ApiRequestPost) ApiRequestPost((Result_ApiRequestPost)i_result);
		else if (i_result is Result_ApiRequestGet) ApiRequestGet((Result_ApiRequestGet)i_result);
		else if (i_result is Result_PostScore) PostScore((Result_PostScore)i_result);
		else if (i_result is Result_GetScore) GetScore((Result_GetScore)i_result);
	}
}
