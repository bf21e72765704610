using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the user owns an item tagged with the tutorial id, the keycard GrantTutorialKeycard
	/// gives.
	/// </summary>
	[TriggerValue("TutorialKeycardExists", "Tutorial keycard exists", TriggerCateogy.Inventory, "whether the ({0}) tutorial keycard exists")]
	public class TutorialKeycardExistsValueProvider : TriggerValue<bool>
	{
		[Inject]
		public IInventoryService inventoryService { get; set; }

		[TriggerParam(0, "Tutorial ID")]
		private string tutorialId
		{
			get { return GetParamValue<string>(0); }
		}

		public override bool GetValue()
		{
			List<ItemVO> keycards = inventoryService.GetItemsByTagId(tutorialId);
			return keycards != null && keycards.Count > 0;
		}
	}
}
