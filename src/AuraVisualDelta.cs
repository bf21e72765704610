using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// What one aura update changed, for the views: the units whose aura went on or off, and per
	/// target unit the aura effects added to it or taken from it.
	/// </summary>
	public class AuraVisualDelta
	{
		public Dictionary<UnitModel, List<EmittingUnitEffectTuple>> addedEffects = new Dictionary<UnitModel, List<EmittingUnitEffectTuple>>();
		public Dictionary<UnitModel, List<EmittingUnitEffectTuple>> removedEffects = new Dictionary<UnitModel, List<EmittingUnitEffectTuple>>();
		public List<UnitModel> activatedAuraUnits = new List<UnitModel>();
		public List<UnitModel> deactivatedAuraUnits = new List<UnitModel>();
	}
}
