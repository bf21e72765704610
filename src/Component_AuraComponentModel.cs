/*
 * Holds an aura's name, description, application mode, ranges and visual id from its VO; target
 * data pairs an effect with a target group parsed from a string id and starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	public class AuraEffectTargetData {
		public IComponentEffectModel effect;
		public EffectTargetType targetGroup;
		public AuraEffectTargetData(IComponentEffectModel inEffect, string inTargetGroup) {
			this.effect = inEffect;
			this.targetGroup = EffectTargetType.GetById(inTargetGroup);
		}
	}

	public class AuraComponentModel : ComponentModel {
		public string effectName;
		public string effectDescription;
		public AuraApplication application;
		public List<AuraEffectTargetData> effectTargetData;
		public List<int> range;
		public string visualId;

		public AuraComponentModel(AuraComponentVO vo)
		: base(vo) {
			effectName = vo.name;
			effectDescription = vo.description;
			application = AuraApplication.GetById (vo.application);
			effectTargetData = new List<AuraEffectTargetData>();
			range = vo.range;
			visualId = vo.visual_id;
		}

		/// <summary>
		/// Returns the largest listed range, or 0 when the list is empty or holds no positive
		/// value; example [1, 3, 2] gives 3.
		/// </summary>
		public int GetAuraLongestRange() {
			int longestRange = 0;
			foreach (int i in range) {
				if (i > longestRange) {
					longestRange = i;
				}
			}
			return longestRange;
		}
	}
}
