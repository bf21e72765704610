namespace RalveZa
{
	/// <summary>
	/// Saved form of one status effect on a unit (UnitStateVO.statusEffects). extra_data is the
	/// effect's own state as a JSON string.
	/// </summary>
	public class UnitStatusEffectVO
	{
		public string effect_id;
		public string effect_type;
		public int remaining_turns;
		public string extra_data;
		public int source_unit_uid;
		public string stack_type;
	}
}
