using System;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Reads one effect object of the "effect-*" data into the ComponentEffectVO subclass named by
	/// its "type" value, then fills that object from the same JSON. Types whose model reads only the
	/// base fields ("block") and unknown types give a plain ComponentEffectVO.
	/// </summary>
	public class ComponentEffectConverter : TypeNamedConverter<ComponentEffectVO>
	{
		/// <summary>
		/// Type ids are those given in [ComponentEffect] on the effect models; each subclass is the
		/// VO that model's Init casts to.
		/// </summary>
		private static readonly Dictionary<string, Type> voTypes = new Dictionary<string, Type>
		{
			{ "armor", typeof(ArmorComponentEffectVO) },
			{ "attack-damage", typeof(AttackDamageComponentEffectVO) },
			{ "charge", typeof(ChargeComponentEffectVO) },
			{ "dot", typeof(DamageOverTimeComponentEffectVO) },
			{ "displacement", typeof(DisplacementComponentEffectVO) },
			{ "frenzy", typeof(FrenzyComponentEffectVO) },
			{ "slow", typeof(SlowComponentEffectVO) },
			{ "stun", typeof(StunComponentEffectVO) }
		};

		public ComponentEffectConverter() : base(voTypes)
		{
		}
	}
}
