/*
 * Displacement effect that reads a distance from its VO. Adding it stores an empty
 * DisplacementData, and its update and removal leave the unit unchanged.
 */
namespace RalveZa
{
	[ComponentEffect("displacement")]
	public class DisplacementComponentEffectModel : ComponentEffectModel<DisplacementData>
	{
		public int distance { get; private set; }

		public override void Init(ComponentEffectVO vo)
		{
			base.Init(vo);
			var dvo = (DisplacementComponentEffectVO)vo;
			distance = dvo.distance;
		}

		protected override DisplacementData InitEffect(UnitModel targetUnit)
		{
			return new DisplacementData();
		}

		public override void ApplyEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn)
		{
		}
		
		protected override void RemoveEffect(UnitModel targetUnit, DisplacementData extraData)
		{
		}
	}

	/// <summary>
	/// Extra data for displacement: a source and a destination tile uid. InitEffect leaves both at
	/// zero.
	/// </summary>
	public class DisplacementData
	{
		public int srcTileUid;
		public int dstTileUid;
	}
}
