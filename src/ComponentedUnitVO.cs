using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// One unit definition from the "unit" data: its slots, the attachments placed in them and the
	/// values ComponentedUnitModel copies. visual_ids maps skin ids to visual ids.
	/// </summary>
	public class ComponentedUnitVO : IIdentifiable
	{
		public string id { get; set; }
		public string name;
		public string description;
		public string unit_class;
		public string dropped_loot_id;
		public int upgrade_level;
		public int deploy_cost;
		public int point_value;
		public List<string> attachment_slots;
		public List<SlotAttachmentTupleVO> default_attachments;
		public Dictionary<string, string> visual_ids;
	}
}
