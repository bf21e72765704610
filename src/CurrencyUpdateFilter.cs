/*
 * Chooses which currencies to update; All is an alias of UpdateAll, value 0.
 */
namespace RalveZa
{
	public enum CurrencyUpdateFilter
	{
		UpdateAll,
		SoftOnly,
		HardOnly,
		None,
		All = UpdateAll
	}
}
