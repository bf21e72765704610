/*
 * Plain data record for an item, holding tags, timestamps, a quantity and a raw data string.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class ItemVO
	{
		public string item_id;
		public string template_id;
		public List<string> tag_ids;
		public long date_created;
		public long date_updated;
		public string data;
		public long quantity;


		public ItemVO()
		{
		}

		public override string ToString()
		{
			// tag_ids must be non-null here, since it is turned into an array for joining.
			return string.Format("[ItemVO: item_id={0}, tag_ids=[{1}], template_id={2}, quantity={3}]", item_id, string.Join(", ", tag_ids.ToArray()), template_id, quantity);
		}
	}
}
