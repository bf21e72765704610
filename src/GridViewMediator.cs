namespace RalveZa
{
	/// <summary>
	/// Shows or hides the tile grid when the trigger system asks.
	/// </summary>
	public class GridViewMediator : ListenerMediator
	{
		[Inject]
		public GridView view { get; set; }

		[Inject]
		public SetGridTileVisibilitySignal setGridTileVisibilitySignal { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener(setGridTileVisibilitySignal, view.SetGridVisible, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
		}
	}
}
