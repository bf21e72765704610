using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player owning a unit, building or other game piece; null when it is neutral.
	/// </summary>
	[TriggerValue("GetEntityOwner", "Entity owner", TriggerCateogy.Entity, "owner of ({0})")]
	public class GetEntityOwnerValue : TriggerValue<PlayerStateModel>
	{
		[TriggerParam(0, "Entity")]
		private GamePieceModel entity
		{
			get { return GetParamValue<GamePieceModel>(0); }
		}

		public override PlayerStateModel GetValue()
		{
			return entity.owner;
		}
	}
}
