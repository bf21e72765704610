using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Aura around the unit: its effects reach the units at the listed distances. application is
	/// an AuraApplication id.
	/// </summary>
	public class AuraComponentVO : ComponentVO
	{
		public string application;
		public string name;
		public string description;
		public string visual_id;
		public List<int> range;
		/// <summary>
		/// Empty when the data leaves the key out, so a component without effects links none.
		/// </summary>
		public List<ComponentEffectLinkVO> effect_components = new List<ComponentEffectLinkVO>();
	}
}
