namespace RalveZa
{
	/// <summary>
	/// One cell of the combat table: the damage multiple of a weapon type against a chassis type.
	/// 0 means the weapon cannot attack that chassis.
	/// </summary>
	public class UnitCombatRelationshipVO
	{
		public float multiple;
	}
}
