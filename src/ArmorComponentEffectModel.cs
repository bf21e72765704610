using UnityEngine;
using RalveZa;

namespace RalveZa {
	/// <summary>
	/// InitEffect adds the armor and a removal subtracts it once; ApplyEffect adds it to a unit
	/// rebuilt from a saved state, and a turn's update adds nothing more.
	/// </summary>
	[ComponentEffect("armor")]
	public class ArmorComponentEffectModel : ComponentEffectModel<object> {
		
		public ArmorComponentEffectModel() {
			
		}

		public int armor {
			get;
			private set;
		}

		public override void Init(ComponentEffectVO effectVO) {
			base.Init(effectVO);
			var vo = (ArmorComponentEffectVO) effectVO;
			this.armor = vo.armor;
		}

		protected override object InitEffect (UnitModel targetUnit) {
			ApplyArmorBuff(targetUnit);
			return null;
		}

		public override void ApplyEffect (UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn) {
			ApplyArmorBuff(targetUnit);
		}

		protected override void ApplyEffectOnUpdate (UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn) {
		}

		protected override void RemoveEffect (UnitModel targetUnit, object extraData) {
			// Removal must subtract the same amount that each apply added, so armor should not be
			// changed between Init and removal.
			targetUnit.armor -= armor;
		}

		private void ApplyArmorBuff(UnitModel targetUnit) {
			targetUnit.armor += armor;
		}

	}
}
