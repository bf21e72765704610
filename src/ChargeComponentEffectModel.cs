/*
 * Registers the "charge" effect, which stores only a damage multiplier read from its VO; its init,
 * apply and remove steps leave the target unit unchanged.
 */
using UnityEngine;
using RalveZa;

namespace RalveZa {
	[ComponentEffect("charge")]
	public class ChargeComponentEffectModel : ComponentEffectModel<object> {

		public const string CHARGE_ID = "charge";

		public ChargeComponentEffectModel() { }

		public int damageMultiplier { get; private set; }

		public override void Init(ComponentEffectVO vo) {
			base.Init (vo);
			// The cast throws InvalidCastException unless the VO is a ChargeComponentEffectVO.
			var vo_ = (ChargeComponentEffectVO) vo;
			this.damageMultiplier = vo_.damage_multiplier;
		}

		protected override object InitEffect (UnitModel targetUnit) {
			return null;
		}

		public override void ApplyEffect (UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn) {
		}

		protected override void RemoveEffect (UnitModel targetUnit, object extraData) {
		}

	}
}
