/*
 * Fills two labels with the damage and range of a unit's first attack, or with a placeholder text
 * when the unit has none.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa
{
	public class UnitActionsPanel : MonoBehaviour
	{
		public UILabel attackLabel;
		public UILabel attackRangeLabel;

		void Start ()
		{
		
		}

		void Update ()
		{
		
		}

		public void SetUnit(UnitModel unitModel)
		{
			List<AttackComponentModel> attacks = unitModel.GetAttackComponents();
			if (attacks.Count > 0)
			{
				var attack = attacks[0];

				// Pads damage to three digits, so 7 shows as 007.
				attackLabel.text = string.Format("{0:000}", attack.damage);
				
				// A single range entry is shown alone. Otherwise the first two entries are shown
				// as a span, for example 1-3.
				if(attack.range.Count == 1)
					attackRangeLabel.text = string.Format("{0}", attack.range[0]);
				else
					attackRangeLabel.text = string.Format("{0}-{1}", attack.range[0], attack.range[1]);
			}
			else
			{
				attackLabel.text = "No attack";
				attackRangeLabel.text = "No attack";
			}
		}
	}
}
