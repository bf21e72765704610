using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The day of the current match; a day is two turns and the first day is 1.
	/// </summary>
	[TriggerValue("CurrentDay", "Current day", TriggerCateogy.Match, "current day")]
	public class CurrentDayValue : TriggerValue<int>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override int GetValue()
		{
			return currentMatchService.currentMatch.state.currentDay;
		}
	}
}
