using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The first upgrade whose prerequisite products include the unit's type, that is the promotion
	/// the unit can take; null when there is none.
	/// </summary>
	[TriggerValue("ApplicablePromotion", "Applicable promotion", TriggerCateogy.Unit, "promotion applicable to ({0})")]
	public class ApplicablePromotionValue : TriggerValue<UpgradeVO>
	{
		[Inject]
		public IUpgradeDataProvider upgradeData { get; set; }

		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override UpgradeVO GetValue()
		{
			if (unit == null)
			{
				return null;
			}

			List<UpgradeVO> upgrades = upgradeData.GetListData();
			for (int i = 0; i < upgrades.Count; i++)
			{
				UpgradeVO upgrade = upgrades[i];
				if (upgrade.prerequisite_product_records == null)
				{
					continue;
				}

				if (upgrade.prerequisite_product_records.Exists(record => record.id == unit.id))
				{
					return upgrade;
				}
			}

			return null;
		}
	}
}
