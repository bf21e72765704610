namespace RalveZa
{
	/// <summary>
	/// Funds ability: an action (its model is shown as an action cell) that grants funds.
	/// </summary>
	public class FundsGeneratorComponentVO : ActionComponentVO
	{
		public int funds;
	}
}
