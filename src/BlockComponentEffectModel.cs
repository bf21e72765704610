/*
 * Registers an effect under the id "block" whose init, apply and remove steps leave the target
 * unit unchanged; InitEffect hands back null as its extra data.
 */
using UnityEngine;
using RalveZa;

namespace RalveZa {
	[ComponentEffect("block")]
	public class BlockComponentEffectModel : ComponentEffectModel<object> {

		public const string BLOCK_ID = "block";

		public BlockComponentEffectModel() { }

		protected override object InitEffect (UnitModel targetUnit) {
			return null;
		}

		public override void ApplyEffect (UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn) {
		}

		protected override void RemoveEffect (UnitModel targetUnit, object extraData) {
		}

	}
}
