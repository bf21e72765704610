using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// Item response VO.
	/// </summary>
	public class ItemResponseVO : NetworkResponseVO {
		/// <summary>
		/// Every item contains at least a template ID.
		/// </summary>
		public System.Collections.Generic.List<ItemVO> items;
	}

	/// <summary>
	/// Activate item request VO.
	/// </summary>
	public class ActivateItemRequestVO : NetworkRequestVO<ItemResponseVO>
	{
		public string item_id;
		
		public ActivateItemRequestVO(string itemId)
		{
			// This id is not escaped, unlike DeleteItemRequestVO's.
			item_id = itemId;
		}
		
		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "activateitem"; }
		}
		
		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		
		#endregion
		
	}

	/// <summary>
	/// Create item request VO.
	/// </summary>
	public class CreateItemRequestVO : NetworkRequestVO<ItemResponseVO>
	{
		public System.Collections.Generic.List<string> tag_ids;
		public int quantity;
		public string data;

		/// <summary>
		/// When you create items, by default the template_id will be null. You should specify a inventory template you want this item to be created from. 
		/// If you submit both needed_tag_ids and template_id, we'll will ignore the needed_tag_ids. You should only use one or the other (specifying
		/// only template_id IS recommended)
		/// </summary>
		public string template_id;

		/// <summary>
		/// This overload escapes data, but the overload with templateId stores data unescaped, so
		/// the two send different forms of the same input.
		/// </summary>
		public CreateItemRequestVO (System.Collections.Generic.List<string> tagIds, int quantity, string data)
		{
			this.tag_ids = tagIds;
			this.quantity = quantity;
			this.data = Escape(data);
		}

		/// <summary>
		/// Sets template_id, which by the note above makes the server ignore tag_ids.
		/// </summary>
		public CreateItemRequestVO (System.Collections.Generic.List<string> tagIds, int quantity, string data, string templateId)
		{
			this.tag_ids = tagIds;
			this.quantity = quantity;
			this.data = data;
			this.template_id = templateId;
		}
		
		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "createitem"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		
		#endregion
		
		
	}

	/// <summary>
	/// Delete item request VO.
	/// </summary>
	public class DeleteItemRequestVO : NetworkRequestVO<ItemResponseVO>
	{
		public string item_id;
		
		public DeleteItemRequestVO(string itemId)
		{
			// Escaped in the constructor, so item_id holds the escaped form.
			item_id = Escape(itemId);
		}
		
		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "deleteitem"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		
		#endregion
	}

	/// <summary>
	/// Retrieve item notification request VO.
	/// </summary>
	public class GetNotificationItemRequestVO : GetItemRequestVO
	{

		/// <summary>
		/// Polls in the background, kept out of progress tracking. Session data is built again
		/// after the base constructor already set it.
		/// </summary>
		public GetNotificationItemRequestVO(System.Collections.Generic.List<string> tag_ids = null)
			: base()
		{
			// The base constructor already ran with a null tagIds, so the tag filter is set here
			// instead.
			this.tag_ids = Escape(tag_ids);
			this.priority = NetworkRequestPriority.BACKGROUND;
			session_data = GetSessionData();
		}

		public override bool trackProgress
		{
			get { return false; }
		}
    }

	/// <summary>
	/// Retrieve item request VO.
	/// </summary>
	public class GetItemRequestVO : NetworkRequestVO<ItemResponseVO>
    {
        #region Constants
        //commands
        public const string CMD_ALL = "all";
        public const string CMD_CURRENCY_BALANCE = "currency-balance";
        public const string CMD_INCLUDE_STATIC_TAGS = "include-static-tags";

		#endregion

		/// <summary>
		/// Defaults to the enum's first value until SetRequiresSessionToken is called.
		/// </summary>
		protected RequiresSessionToken _requiresSessionToken;
		protected Dictionary<string, string> _session_data;
		/// <summary>
		/// Use this field to restrict the query to a specific item instance. If specified, filtering options in tag_ids and template_id are ignored.
		/// </summary>
		public List<string> item_id;

		/// <summary>
		/// Use this field to restrict the query to items that are instances of a specific inventory template.
		/// </summary>
		public List<string> template_id;
		
		/// <summary>
		/// Use this field to restrict the query to items that possess (or lack?) certain tags.
		/// </summary>
		public List<string> tag_ids;
		
		/// <summary>
		/// Use the fields argument to return any or all of the following item fields
		/// </summary>
		public List<string> fields;
        
        /// <summary>
        /// Use the commands argument to indicate to the server context in which this request is being sent
        /// </summary>
        public List<string> cmds;


        /// <summary>
        /// Every filter is optional and escaped up front; a null list stays as passed to Escape.
        /// </summary>
        public GetItemRequestVO(List<string> itemId = null,
                                List<string> templateId = null, 
                                List<string> tagIds = null, 
                                List<string> fields = null,
                                List<string> cmds = null)
        {
            item_id = Escape(itemId);
            template_id = Escape(templateId);
            tag_ids = Escape(tagIds);
            this.fields = Escape(fields);
            this.cmds = Escape(cmds);
            session_data = GetSessionData();
        }

		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "getitem"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get
			{
				return _requiresSessionToken;
			}
		}
		
		#endregion

		/// <summary>
		/// There are only two choices here: Always or Never, with no WhenAvailable.
		/// </summary>
		public void SetRequiresSessionToken(bool value)
		{
			_requiresSessionToken = value ? RequiresSessionToken.Always : RequiresSessionToken.Never;
		}
		
		public Dictionary<string, string> session_data 
		{
			get { return _session_data; }
			protected set { _session_data = value; }
		}
		
		/// <summary>
		/// Device and app info is collected at build time and sent with every item fetch.
		/// </summary>
		protected Dictionary<string, string> GetSessionData()
		{
			return new Dictionary<string, string>()
			{
				{"network_type", SkuInfoUtil.GetNetworkType()},
				{"app_version", SkuInfoUtil.GetAppVersion()},
				{"app_platform", SkuInfoUtil.GetAppPlatform()}
			};
		}

		
    }

	/// <summary>
	/// Update item request VO.
	/// </summary>
	public class UpdateItemRequestVO : NetworkRequestVO<ItemResponseVO>
	{
		public string item_id;
		public List<string> add_tag_ids;
		public List<string> remove_tag_ids;
		public string data;
		/// <summary>
		/// Never set by the constructor, so it goes out as 0 unless a caller assigns it.
		/// </summary>
		public int quantity;

		/// <summary>
		/// Nothing here is escaped, unlike DeleteItemRequestVO.
		/// </summary>
		public UpdateItemRequestVO(string itemId, string data, List<string> removeTagIds = null, List<string> addTagIds = null)
		{
			this.item_id = itemId;
			this.add_tag_ids = addTagIds;
			this.remove_tag_ids = removeTagIds;
			this.data = data;
		}
		
		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}

		public override string method {
			get { return "updateitem"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		
		#endregion

	}
}
