namespace RalveZa
{
	/// <summary>
	/// Lets a unit spend its turn to add funds to its owner (FundsGeneratorUnitPlayerCommand). It is
	/// an action component, as the action menu draws every component action other than unload from
	/// an ActionComponentModel.
	/// </summary>
	public class FundsGeneratorComponentModel : ActionComponentModel
	{
		/// <summary>
		/// Added to the owner's funds each time the action is used.
		/// </summary>
		public int funds { get; private set; }

		public FundsGeneratorComponentModel(FundsGeneratorComponentVO vo) : base(vo)
		{
			funds = vo.funds;
		}
	}
}
