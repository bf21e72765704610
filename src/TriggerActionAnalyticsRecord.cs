
/*
 * Records a trigger under "trigger_action" with the trigger's name and the action taken.
 */
namespace RalveZa
{
	public class TriggerActionAnalyticsRecord : AnalyticsRecord
	{
		public TriggerActionAnalyticsRecord(string triggerName, string action)
		{
			Init();
			record_id = "trigger_action";
			
			record_data["trigger_name"] = triggerName;
			record_data["action"] = action;
		}
	}
}
