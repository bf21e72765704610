// Plain stand-in for Stan's Assets Android Native's BillingResult (global namespace): the answer of a billing call; response 0 is success, any other code is a failure with a message.
public class BillingResult
{
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess
	{
		get { return response == AndroidInAppPurchaseManager.RESPONSE_OK; }
	}

	public int response { get; private set; }

	public string message { get; private set; }

	/// <summary>The purchase the call was about; null when there is none.</summary>
	public GooglePurchaseTemplate purchase { get; private set; }
}
