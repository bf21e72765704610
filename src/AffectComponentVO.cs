using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Ability action that applies its effects to the tiles in range, without an attack.
	/// </summary>
	public class AffectComponentVO : ActionComponentVO
	{
		public List<int> range;
		public List<Point2VO> aoe;
		/// <summary>
		/// Empty when the data leaves the key out, so a component without effects links none.
		/// </summary>
		public List<ComponentEffectLinkVO> effect_components = new List<ComponentEffectLinkVO>();
	}
}
