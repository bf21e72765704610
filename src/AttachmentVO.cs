using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// One attachment of the "attachment-*" data: the slot it fits, its visuals and the ids of the
	/// components it carries.
	/// </summary>
	public class AttachmentVO : IIdentifiable
	{
		public string id { get; set; }
		public string slot;
		public string visual_id;
		public string texture_id;
		public List<string> component_list;

		/// <summary>
		/// The component list is copied, so adding or removing ids on the clone leaves this
		/// attachment as it was.
		/// </summary>
		public AttachmentVO Clone()
		{
			AttachmentVO clone = (AttachmentVO)MemberwiseClone();
			clone.component_list = component_list != null ? new List<string>(component_list) : new List<string>();
			return clone;
		}
	}
}
