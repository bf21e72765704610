namespace RalveZa
{
	/// <summary>
	/// An aura and the unit that emits it.
	/// </summary>
	public class EmittingUnitAuraTuple
	{
		public UnitModel emittingUnit;
		public AuraComponentModel aura;
	}
}
