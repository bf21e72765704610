using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until the user's cached inventory holds an item made from the template,
	/// checking once a frame. Ends at once when the item is already there.
	/// </summary>
	[TriggerAction("WaitForInventoryItemByTemplateId", "Wait for inventory item", "Inventory", "Waits until an item of the given template is in the inventory.", "Wait until an item of ({0}) is in the inventory.")]
	public class WaitForInventoryItemByTemplateIdTriggerAction : TriggerAction
	{
		[Inject]
		public IInventoryService inventoryService { get; set; }

		[TriggerParam(0, "Template ID")]
		private string templateId
		{
			get { return GetParamValue<string>(0); }
		}

		public override IEnumerator Execute()
		{
			string itemTemplateId = templateId;

			while (!HasItem(itemTemplateId))
			{
				yield return null;
			}
		}

		private bool HasItem(string itemTemplateId)
		{
			List<ItemVO> items = inventoryService.GetItemsByTemplateId(itemTemplateId);
			return items != null && items.Count > 0;
		}
	}
}
