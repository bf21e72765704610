using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The display name of a unit, building or other game piece.
	/// </summary>
	[TriggerValue("GetEntityName", "Entity name", TriggerCateogy.Entity, "name of ({0})")]
	public class GetEntityNameValue : TriggerValue<string>
	{
		[TriggerParam(0, "Entity")]
		private GamePieceModel entity
		{
			get { return GetParamValue<GamePieceModel>(0); }
		}

		public override string GetValue()
		{
			return entity.name;
		}
	}
}
