/*
 * Declares a service set up from a map and a status effect id, which applies a global effect to
 * units and starts its visuals.
 */
using System;

namespace RalveZa
{
	/** <summary>Interface for the GlobalStatusEffectService.</summary> */
	public interface IGlobalStatusEffectService
	{
		void Init(MapModel map, String statusEffectId);
		EffectTuple ApplyGlobalEffect(UnitModel unit);
		void StartGlobalStatusEffectVisuals();
	}
}
