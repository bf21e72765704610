using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The ID of the objective this trigger script belongs to; the objectives service seeds it into
	/// OBJECTIVE_ID.
	/// </summary>
	[TriggerValue("GetObjectiveId", "Objective ID", TriggerCateogy.Objectives, "objective ID")]
	public class GetObjectiveIdValueProvider : TriggerValue<string>
	{
		[TriggerDataBank("Objective ID (Databank)", "OBJECTIVE_ID", true)]
		private string bankValue
		{
			get { return dataBank.GetValue<string>("OBJECTIVE_ID"); }
		}

		public override string GetValue()
		{
			return bankValue;
		}
	}
}
