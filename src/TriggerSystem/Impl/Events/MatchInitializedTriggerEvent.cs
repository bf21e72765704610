using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the match state has been built (InitMatchStateCompleteSignal, the last step of the
	/// match state sequence). Match triggers are loaded during the scene set-up before it, so a match
	/// script can set up its objectives and units here.
	/// </summary>
	[TriggerEvent("MatchInitialized", "Match initialized", TriggerCateogy.Match, "Fires when the match state has been initialized.",
		"When the match is initialized.", typeof(InitMatchStateCompleteSignal))]
	public class MatchInitializedTriggerEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			return true;
		}
	}
}
