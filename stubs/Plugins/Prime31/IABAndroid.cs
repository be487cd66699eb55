// Plain stand-in for Prime31's IABAndroid (Android in-app billing plug-in). There is no store here:
// billing is unsupported and every purchase fails, unless a test's own call to SetBillingForTest
// says otherwise. The answers come through IABAndroidManager's events.
public static class IABAndroid
{
	internal static bool s_billing_supported = false;
	internal static bool s_purchase_succeeds = false;

	// Last product asked for, for a test or the host to read.
	public static string LastPurchaseProductId = null;

	/// <summary>
	/// Test hook: whether billing is reported as supported and whether purchases succeed.
	/// Nothing but a test calls it.
	/// </summary>
	public static void SetBillingForTest(bool billingSupported, bool purchaseSucceeds)
	{
		s_billing_supported = billingSupported;
		s_purchase_succeeds = purchaseSucceeds;
	}

	public static void purchaseProduct(string productId)
	{
		LastPurchaseProductId = productId;
		IABAndroidManager.QueuePurchaseResult(productId, s_purchase_succeeds);
	}
}
