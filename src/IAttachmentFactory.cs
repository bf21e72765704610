using System;

namespace RalveZa
{
	/**
	 * <summary>A service for creating attachment models from attachment VOs.</summary>
	 */
	public interface IAttachmentFactory
	{
		/**
		 * <summary>Creates a model of the provided attachment ID.</summary>
		 * <return>Will return a component model if it exists.</return>
		 */
		AttachmentModel CreateAttachment(String attachmentId); 
	}
}
