/*
 * Color slots in numbered bands: base states from 0, alternate states from 50, currency colors
 * from 200.
 */
namespace RalveZa
{
	public enum ColorID
	{
		Default,
		Active,
		Inactive,
		Selected,
		Disabled,
		Highlighted,
		Pressed,
		Alt = 50,
		AltActive,
		AltInactive,
		AltSelected,
		AltDisabled,
		AltHighlighted,
		AltPressed,
		CurrencySoft = 200,
		CurrencySoftInsufficient,
		CurrencyHard,
		CurrencyHardInsufficient,
		CurrencyReal,
		/// <summary>
		/// These aliases share the values of earlier members, so they compare equal to them.
		/// </summary>
		CurrencyDefault = CurrencySoft,
		CurrencyHardDefault = CurrencyHard,
		CurrencyInsufficientFunds = CurrencySoftInsufficient,
		CurrencyHardInsufficientFunds = CurrencyHardInsufficient,
		/// <summary>
		/// Equals 205, the value after CurrencyReal at 204.
		/// </summary>
		ButtonInsufficientFundsOverlay = CurrencyReal + 1
	}
}
