using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Attack action. range lists exact distances, aoe the affected tile offsets, and
	/// effect_components the effects applied to the targets.
	/// </summary>
	public class AttackComponentVO : ActionComponentVO
	{
		public string attack_type;
		public string cursor_type;
		public int damage;
		public int attack_quantity;
		public float counterattack;
		public bool can_move_and_act;
		public List<int> range;
		public List<Point2VO> aoe;
		/// <summary>
		/// Empty when the data leaves the key out, so a component without effects links none.
		/// </summary>
		public List<ComponentEffectLinkVO> effect_components = new List<ComponentEffectLinkVO>();
	}
}
