/*
 * Trigger value that returns true when the tile parameter holds a non-null unit and false
 * otherwise. It is registered with the same attribute as the actions, but it supplies a result
 * instead of running a coroutine.
 */
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions {

	[TriggerAction(
		_uid: "TileHasUnit",
		_name: "Tile has unit",
		_category: "Tile",
		_description: "Whether a tile has a unit.",
		_summaryFormat: "whether ({0}) has unit")]
	public class TileHasUnitValueProvider : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Tile")]
		TileModel tile { get { return GetParamValue<TileModel>(0);} }

		public override bool GetValue()

		{
			return tile.unit != null;
		}
	}
}
