namespace RalveZa
{
	/// <summary>
	/// An aura effect and the unit whose aura gives it.
	/// </summary>
	public class EmittingUnitEffectTuple
	{
		public UnitModel emittingUnitModel;
		public IComponentEffectModel effectModel;
	}
}
