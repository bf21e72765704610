using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The ID of the running trigger, script id and trigger name joined by '::', which every
	/// trigger keeps in TRIGGER_ID.
	/// </summary>
	[TriggerValue("GetTriggerId", "Trigger ID", TriggerCateogy.Trigger, "trigger ID")]
	public class GetTriggerIdValueProvider : TriggerValue<string>
	{
		[TriggerDataBank("Trigger ID (Databank)", "TRIGGER_ID", true)]
		private string bankValue
		{
			get { return dataBank.GetValue<string>("TRIGGER_ID"); }
		}

		public override string GetValue()
		{
			return bankValue;
		}
	}
}
