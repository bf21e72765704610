using UnityEngine;
using RalveZa;

namespace RalveZa {
	[ComponentEffect("attack-damage")]
	public class AttackDamageComponentEffectModel : ComponentEffectModel<object> {
		
		public AttackDamageComponentEffectModel() {
			
		}

		public int damage {
			get;
			private set;
		}

		public override void Init(ComponentEffectVO effectVO) {
			base.Init(effectVO);
			var vo = (AttackDamageComponentEffectVO) effectVO;
			// The VO percent is stored as damage, and it is passed unchanged to
			// ModifyAttackDamageBonus.
			this.damage = vo.percent;
		}

		protected override object InitEffect (UnitModel targetUnit) {
			ApplyAttackBuff(targetUnit);
			return null;
		}

		/// <summary>
		/// Adds the bonus to a unit rebuilt from a saved state; a turn's update adds nothing more,
		/// so a single negative call of the same size undoes it.
		/// </summary>
		public override void ApplyEffect (UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn) {
			ApplyAttackBuff(targetUnit);
		}

		protected override void ApplyEffectOnUpdate (UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn) {
		}

		protected override void RemoveEffect (UnitModel targetUnit, object extraData) {
			targetUnit.ModifyAttackDamageBonus(-damage);
		}

		private void ApplyAttackBuff(UnitModel targetUnit) {
			targetUnit.ModifyAttackDamageBonus(damage);
		}

	}
}
