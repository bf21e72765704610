/*
 * Dialog button layouts: a single Ok, or a Yes and No pair.
 */
namespace RalveZa
{
	public enum DialogType
	{
		Ok,
		YesNo
	}
}
