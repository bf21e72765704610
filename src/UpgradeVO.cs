using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// One entry of the "upgrade" data, keyed by the id of the unit it upgrades to: the payment
	/// (currency id to amount) and the products required first.
	/// </summary>
	public class UpgradeVO : IIdentifiable
	{
		public string id { get; set; }
		public Dictionary<string, int> input_tag_records;
		public List<UpgradePrerequisiteProductVO> prerequisite_product_records;
	}
}
