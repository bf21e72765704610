/*
 * Builds an affect action's range and area lists from its VO; each effect entry pairs an effect
 * with a target type parsed from its id, and the list starts empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	public class AffectEffectTargetData {
		public IComponentEffectModel effect;
		public EffectTargetType targetType;
		public AffectEffectTargetData(IComponentEffectModel inEffect, string inTargetType) {
			this.effect = inEffect;
			this.targetType = EffectTargetType.GetById(inTargetType);
		}
	}

	public class AffectComponentModel : ActionComponentModel {
		public List<AffectEffectTargetData> effectTargetData;
		public List<int> range;
		public List<Point2> aoe;

		public AffectComponentModel(AffectComponentVO vo) : base (vo) {
			effectTargetData = new List<AffectEffectTargetData>();
			// Both lists are new, so later edits to the VO lists do not reach them.
			range = new List<int>(vo.range);
			aoe = vo.aoe.ConvertAll(new Converter<Point2VO, Point2>( p2vo => p2vo.ToPoint2()));
		}
	}
}
