/*
 * The gains an accelerator can boost: soft currency, hard currency or XP.
 */
namespace RalveZa
{
	public enum EAcceleratorType
	{
		SoftCurrency,
		HardCurrency,
		XP
	}
}
