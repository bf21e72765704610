/*
 * Request body for "getproductentry", which fetches catalog entries by entry id or tag, optionally
 * against given catalog versions.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RalveZa {
	public class GetProductEntryRequestVO : NetworkRequestVO<GetProductEntryResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "getproductentry"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }

		public List<string> product_entry_ids;
		public List<string> tag_ids;
		public string product_catalog_version;
		public string tag_catalog_version;
		public List<string> fields;
		public List<string> cmds;

		/// <summary>
		/// Every parameter defaults to null. Every argument except cmds goes through Escape; cmds
		/// is stored as given.
		/// </summary>
		public GetProductEntryRequestVO(List<string> productEntryIds = null, List<string> tagIds = null, string productCatalogVersion = null, string tagCatalogVersion = null, List<string> fields = null, List<string> cmds = null) {
			this.product_entry_ids = Escape(productEntryIds);
			this.tag_ids = Escape(tagIds);
			this.product_catalog_version = Escape(productCatalogVersion);
			this.tag_catalog_version = Escape(tagCatalogVersion);
			this.fields = Escape(fields);
			this.cmds = cmds;
		}
	}
}
