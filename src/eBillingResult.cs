/// <summary>
/// Billing result sent to finishBilling. Same values as SceneInitialCheckController's
/// m_billing_result for the same call: 0 success, 1 failure or cancel.
/// </summary>
public enum eBillingResult
{
	BILLINGRESULT_SUCCESS = 0,
	BILLINGRESULT_FAIL = 1,
}
