// Plain stand-in for Stan's Assets Android Native's GoogleProductTemplate (global namespace): one store product; with no store here its price is unknown (empty, 0 micros, no currency).
public class GoogleProductTemplate
{
	public string SKU;
	/// <summary>The display price; empty because no store tells it here.</summary>
	public string price = string.Empty;
	public string priceCurrencyCode = string.Empty;
	/// <summary>The price in millionths of the currency unit, as text.</summary>
	public string priceAmountMicros = "0";
}
