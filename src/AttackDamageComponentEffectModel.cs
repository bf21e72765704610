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
		/// Each apply adds the bonus again on top of any earlier apply, and it is undone by a
		/// single negative call of the same size.
		/// </summary>
		public override void ApplyEffect (UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn) {
			ApplyAttackBuff(targetUnit);
		}

		protected override void RemoveEffect (UnitModel targetUnit, object extraData) {
			targetUnit.ModifyAttackDamageBonus(-damage);
		}

		private void ApplyAttackBuff(UnitModel targetUnit) {
			targetUnit.ModifyAttackDamageBonus(damage);
		}

	}
}
