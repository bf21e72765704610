/*
 * Models an attack action: the VO constructor copies damage, type, ranges, area tiles and flags,
 * registering damage, attack type and move-and-act as component fields. The other methods answer
 * range and area questions and build display text. Ranges are exact tile distances, not bounds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa {

	public class DummyAttackComponentModel : AttackComponentModel {

		/// <summary>
		/// No VO is read, so range, aoe and effectTargetData stay null.
		/// </summary>
		public DummyAttackComponentModel(): base () {
			//returns a dummy attack component
		}
   
	}

	public class AttackEffectTargetData {
		public IComponentEffectModel effect;
		public EffectTargetType targetType;
		public AttackEffectTargetData(IComponentEffectModel inEffect, string inTargetType) {
			this.effect = inEffect;
			this.targetType = EffectTargetType.GetById(inTargetType);
		}
	}

	public class AttackComponentModel : ActionComponentModel {

		public int damage;
		public string attack_type;
		public List<int> range;
		public List<Point2> aoe;
		public float counterAttackMultiplier;
		public string cursor_type;
		public bool canMoveAndAct;
		public int attackQuantity;
		public List<AttackEffectTargetData> effectTargetData;

		public AttackComponentModel() : base () { }

		public AttackComponentModel(AttackComponentVO vo) :
		base (vo) {
			fields.AddField(ComponentField.DAMAGE, vo.damage);
			fields.AddField(ComponentField.ATTACK_TYPE, vo.attack_type);
			fields.AddField(ComponentField.CAN_MOVE_AND_ACT, vo.can_move_and_act);
			damage = vo.damage;
			attack_type = vo.attack_type;
			range = vo.range;
			aoe = vo.aoe.ConvertAll(new Converter<Point2VO, Point2>( p2vo => p2vo.ToPoint2()));
			counterAttackMultiplier = vo.counterattack;
			cursor_type = vo.cursor_type;
			canMoveAndAct = vo.can_move_and_act;
			effectTargetData = new List<AttackEffectTargetData>();
			attackQuantity = vo.attack_quantity;
		}

		/// <summary>
		/// An attack is indirect when more than one distance is listed or the single one exceeds 1:
		/// [1] gives false, [2] or [1, 2] gives true, and an empty list gives false.
		/// </summary>
		public bool IsIndirectAttack() {
			if (range.Count > 1 || (range.Count == 1 && range[0]>1) ) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// A single tile, or none, counts as no area.
		/// </summary>
		public bool IsAoeAttack() {
			if (aoe.Count > 1) {
				return true;
			} else {
				return false;
			}
		}

		public override Dictionary<String, String> VisualFields() {
			Dictionary<String, String> fields = base.VisualFields ();
			fields.Add(ComponentField.DAMAGE.ToString(), damage.ToString());
			return fields;
		}

		public override Dictionary<String, int> NumericalVisualFields() {
			Dictionary<String, int> nFields = base.NumericalVisualFields();
			nFields.Add(ComponentField.DAMAGE.ToString(), damage);
			return nFields;
		}

		public override Dictionary<String, String> VisualDescriptors () {
			Dictionary<String, String> customDescriptors = base.VisualDescriptors ();
			customDescriptors.Add(ComponentField.ATTACK_TYPE.ToString(), attack_type);

			// Example: range [2, 3] builds "2, 3, " and the Remove call trims the last two
			// characters to leave "2, 3".
			String range_text = "";
			foreach(int i in range) {
				range_text += i.ToString() + ", ";
			}
			range_text = range_text.Remove(range_text.Length - 2);
			customDescriptors.Add("Range", range_text);

			String aoe_text = "";

			// Burst is 1 for 2 to 5 area tiles and 2 for 13 or more; 0, 1 and 6 to 12 tiles leave
			// it 0 and no Aoe entry is added.
			int burstVal = 0;

			if (aoe.Count > 1 && aoe.Count <= 5) {
				burstVal = 1;
			} else if (aoe.Count >= 13) {
				burstVal = 2;
			}

			if (burstVal > 0) {
				aoe_text = global::Localization.Get("Burst : ") + burstVal.ToString();
				customDescriptors.Add("Aoe", aoe_text);
			}

			return customDescriptors;
		}

		/// <summary>
		/// Matches the distance exactly against each listed range: with range [2, 3] a tile at
		/// distance 1 or 4 is out of reach.
		/// </summary>
		public bool IsTileInAttackDistance(TileModel currentTile, TileModel tileToCheck) {
			int dist = tileToCheck.Distance (currentTile);
			for (int i = 0; i < range.Count; i++) {
				int testRange = range [i];
				if (testRange == dist) {
					return true;
				}
			}
			return false;
		}
	}

}
