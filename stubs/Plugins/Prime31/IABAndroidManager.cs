// Plain stand-in for Prime31's IABAndroidManager (Android in-app billing plug-in): the component
// that raises the billing events. It reports billing as unsupported once it starts, unless a test
// said otherwise (IABAndroid.SetBillingForTest), and raises the answers of IABAndroid's requests in
// its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
	// cancel, refund and restore answers come from calls the project never makes, so they are never raised
#pragma warning disable 0067
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;
#pragma warning restore 0067

	// Answers waiting for the next Update.
	private static List<Action> s_pending = new List<Action>();

	void Start()
	{
		if (billingSupportedEvent != null) billingSupportedEvent(IABAndroid.s_billing_supported);
	}

	void Update()
	{
		if (s_pending.Count == 0) return;
		List<Action> ready = new List<Action>(s_pending);
		s_pending.Clear();
		foreach (Action a in ready) a();
	}

	/// <summary>
	/// Queues the answer to a purchase: verified order data and success, or failure.
	/// </summary>
	internal static void QueuePurchaseResult(string productId, bool succeeded)
	{
		if (!succeeded)
		{
			s_pending.Add(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(productId); });
			return;
		}
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		string signedData = "{\"nonce\":" + (now * 1000) + ",\"orders\":[{\"notificationId\":\"" + now +
			"\",\"orderId\":\"" + now + "\",\"packageName\":\"\",\"productId\":\"" + productId +
			"\",\"purchaseTime\":" + now + ",\"purchaseState\":0}]}";
		s_pending.Add(() =>
		{
			if (purchaseSignatureVerifiedEvent != null) purchaseSignatureVerifiedEvent(signedData, string.Empty);
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId);
		});
	}
}
