/*
 * Trigger action that dispatches the grid tile visibility signal with a boolean parameter and
 * finishes immediately.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions {

	[TriggerAction(
		_uid: "SetTileGridVisibility",
		_name: "Set tile grid visibility",
		_category: "Tile",
		_description: "Sets the tile grid visibility",
		_summaryFormat: "Set the state of the tile grid visibility to ({0}).")]
	public class SetTileGridVisibilityTriggerAction : TriggerAction 
	{
		[Inject] public SetGridTileVisibilitySignal setGridTileVisibilitySignal { get; set; }

		/// <summary>
		/// Parameter 0 is dispatched unchanged as the signal's only argument.
		/// </summary>
		[TriggerParam(0, Key = "Visible?")]
		bool gridVisibility { get { return GetParamValue<bool>(0); } }
        

		public override IEnumerator Execute () {
			setGridTileVisibilitySignal.Dispatch(gridVisibility);
			yield break;
        }
    }
}
