/*
 * Contract for aura visuals: initialise with unit, buff flag, range and colour, then show or hide.
 */
using UnityEngine;

namespace RalveZa
{
	public abstract class UnitAuraEffectView : MonoBehaviour
	{
		public abstract void Init(UnitView unitView, bool isBuff, int range, Color playerColor);
		public abstract void ActivateVisuals();
		public abstract void DeactiveVisuals();	
	}
}
