using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the user's cached inventory holds at least one item made from the template.
	/// </summary>
	[TriggerValue("ItemWithTemplateIdExistsInInventory", "Item in inventory", TriggerCateogy.Inventory, "whether an item of ({0}) is in the inventory")]
	public class ItemWithTemplateIdExistsInInventoryValueProvider : TriggerValue<bool>
	{
		[Inject]
		public IInventoryService inventoryService { get; set; }

		[TriggerParam(0, "Template ID")]
		private string templateId
		{
			get { return GetParamValue<string>(0); }
		}

		public override bool GetValue()
		{
			List<ItemVO> items = inventoryService.GetItemsByTemplateId(templateId);
			return items != null && items.Count > 0;
		}
	}
}
