namespace RalveZa
{
	/** <summary>Interface for the DestroyUnitHelperService.</summary> */
	public interface IDestroyUnitHelperService
	{
		/** <summary>Executes the destroy of a unit, should be used before running the destroy unit animation.</summary> */
		DestroyUnitPlayerHelperCommandResult Execute(PlayerStateModel awardedPlayer, UnitModel destroyedUnit);
		
		/** <summary>Applies the changes of the result without playing an animation of them.</summary> */
		void PlayWithoutAnim(DestroyUnitPlayerHelperCommandResult result);
	}
}
