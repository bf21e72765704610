/*
 * End turn button states, numbered from 1, so 0 has no name.
 */
namespace RalveZa
{
	public enum EndTurnButtonState
	{
		Disabled = 1,
		Initilized,
		Confirming,
		Confirmed,
		Cancelled
	}
}
