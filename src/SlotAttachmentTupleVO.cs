namespace RalveZa
{
	/// <summary>
	/// One default attachment of a unit, by attachment id.
	/// </summary>
	public class SlotAttachmentTupleVO
	{
		public string id;
	}
}
