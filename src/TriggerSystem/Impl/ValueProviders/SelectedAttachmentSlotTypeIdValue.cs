using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The id of the chosen attachment slot type, for example head or arm_l; invalid, with an
	/// error, for a name that is no slot.
	/// </summary>
	[TriggerValue("SelectedAttachmentSlotTypeId", "Attachment slot", TriggerCateogy.Garage, "({0}) slot")]
	public class SelectedAttachmentSlotTypeIdValue : TriggerValue<string>
	{
		[TriggerParam(0, "Slot")]
		private string slotName
		{
			get { return GetParamValue<string>(0); }
		}

		public override string GetValue()
		{
			return AttachmentSlotType.StringToSlotType(slotName).id;
		}
	}
}
