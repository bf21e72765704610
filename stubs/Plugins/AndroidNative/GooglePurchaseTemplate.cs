// Plain stand-in for Stan's Assets Android Native's GooglePurchaseTemplate (global namespace): one purchase's receipt fields; here only a test's own AndroidInAppPurchaseManager.TestSetPurchase makes one.
public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
	public string packageName;
	/// <summary>Purchase time, milliseconds since 1970 (UTC).</summary>
	public long time;
	/// <summary>The purchase state as a number (0 purchased, 1 cancelled, 2 refunded: the game's GooglePurchaseState enum, which lives in the game assembly).</summary>
	public int state;
	public string developerPayload;
	public string token;
	public string signature;
	public string originalJson;
}
