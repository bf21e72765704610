using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Keeps track of which units' auras are switched on, and while one of the local player's
	/// units is selected shows the tiles its live auras reach.
	/// </summary>
	public class AuraTileHighlightsMediator : ListenerMediator
	{
		[Inject]
		public AuraTileHighlightsView view { get; set; }

		[Inject]
		public IAuraService auraService { get; set; }

		[Inject]
		public AuraVisualsActiveChangedSignal auraVisualsActiveChangedSignal { get; set; }

		[Inject]
		public SetAuraTilesVisibleSignal setAuraTilesVisibleSignal { get; set; }

		private readonly List<EmittingUnitAuraTuple> activeAuras = new List<EmittingUnitAuraTuple>();

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener(auraVisualsActiveChangedSignal, OnAuraVisualsActiveChanged, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(setAuraTilesVisibleSignal, OnSetAuraTilesVisible, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
		}

		private void OnAuraVisualsActiveChanged(EmittingUnitAuraTuple tuple, bool isActive)
		{
			activeAuras.RemoveAll(a => a.emittingUnit == tuple.emittingUnit && a.aura == tuple.aura);
			if (isActive)
			{
				activeAuras.Add(tuple);
			}
		}

		/// <summary>
		/// A null unit (a building is selected) or hiding clears the tiles.
		/// </summary>
		private void OnSetAuraTilesVisible(UnitModel unit, bool visible)
		{
			view.HideAll();
			if (!visible || unit == null || unit.currentTile == null)
			{
				return;
			}

			foreach (EmittingUnitAuraTuple tuple in activeAuras)
			{
				if (tuple.emittingUnit == unit)
				{
					view.ShowTiles(auraService.GetTilesAffectedByAura(unit.currentTile.position, tuple.aura));
				}
			}
		}
	}
}
