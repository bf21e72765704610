using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl
{
	/// <summary>
	/// The game's trigger: a Trigger made from one trigger of a "/trigger/*" script, knowing the
	/// script's TriggerType. When the script sends analytics, each action it runs is reported as a
	/// TriggerActionAnalyticsRecord (trigger name, action id) before the actions run.
	/// </summary>
	public class SwfTrigger : Trigger
	{
		[Inject]
		public IAnalyticsService analyticsService { get; set; }

		public TriggerType type { get; set; }

		bool sendsAnalytics;

		/// <summary>
		/// Takes the script's sends_analytics flag; runs before injection and Setup.
		/// </summary>
		public void Init(bool sendsAnalytics)
		{
			this.sendsAnalytics = sendsAnalytics;
		}

		protected override IEnumerator ExecuteAllActions()
		{
			if (sendsAnalytics)
			{
				for (int i = 0; i < actions.Count; ++i)
				{
					analyticsService.SendRecord(new TriggerActionAnalyticsRecord(triggerName, GetActionId(actions[i])),
						EAnalyticsRecordFilter.Turbo, false);
				}
			}

			yield return StartCoroutine(base.ExecuteAllActions());
		}

		/// <summary>
		/// The id the action has in the trigger data, or its class name when it has none.
		/// </summary>
		static string GetActionId(ITriggerAction action)
		{
			TriggerActionAttribute attr = AttributeUtil.GetAttribute<TriggerActionAttribute>(action.GetType());
			return attr != null ? attr.id : action.GetType().Name;
		}
	}
}
