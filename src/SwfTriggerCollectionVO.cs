using RalveZa.TriggerSystem.Serialization;

namespace RalveZa
{
	/// <summary>
	/// A trigger script of the "/trigger/*" data. Its type is a TriggerType id; sends_analytics is
	/// handed to each trigger made from the script.
	/// </summary>
	public class SwfTriggerCollectionVO : TriggerCollectionVO, IIdentifiable
	{
		public bool sends_analytics;
	}
}
