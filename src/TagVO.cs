/*
 * Tag record with display text, an image URL and related tag ids, where ToString shows the id and
 * name.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class TagVO
	{
		public string id;
		public string name;
		public string description;
		public string image_url;
		public List<string> tag_ids;

		public TagVO()
		{

		}

		public override string ToString()
		{
			return string.Format("[TagVO] " + id + " : " + name);
		}
	}
}
