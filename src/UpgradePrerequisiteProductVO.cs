namespace RalveZa
{
	/// <summary>
	/// A product the player must own, in the given quantity, before an upgrade is allowed.
	/// </summary>
	public class UpgradePrerequisiteProductVO
	{
		public string id;
		public int quantity;
	}
}
