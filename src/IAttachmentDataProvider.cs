using System.Collections.Generic;

namespace RalveZa
{
	/**
	 * <summary>A data provider for attachments accessible by their IDs.
	 * Get attachment data by their IDs with the `_` lookup.
	 * </summary>
	 */
	public interface IAttachmentDataProvider : IKeyedGameDataProvider<AttachmentVO>, IVersionedKeyedGameDataProvider<AttachmentVO>
	{
		/// <summary>
		/// Builds the attachment with the given upgrade components applied.
		/// </summary>
		AttachmentVO GetAttachment(string id, List<string> upgradeComponents);
		/// <summary>
		/// Returns every CEO attachment that fits the given slot.
		/// </summary>
		AttachmentVO[] GetCeoAttachmentsBySlot(string slot);
	}
}
