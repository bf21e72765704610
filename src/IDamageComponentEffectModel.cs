using UnityEngine;

namespace RalveZa
{
	/**
	 * <summary>Interface for the damage effect component model</summary>
	 */
	public interface IDamageComponentEffectModel : IComponentEffectModel
	{
		/**
		 * <summary>The addition damage applied by this effect</summary>
		 * <return>The int value of the additional damage</return>
		 */
		int additionalDamage { get; }
	}
}
