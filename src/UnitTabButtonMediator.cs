using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Tells a unit tab when the server confirms an upgrade of its unit class, so the tab can
	/// play the level-up on its badge when the upgrade sequence reaches it.
	/// </summary>
	public class UnitTabButtonMediator : ListenerMediator
	{
		[Inject]
		public UnitTabButtonView view { get; set; }

		[Inject]
		public UnitUpgradedSignal unitUpgradedSignal { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			// Kept while the tab is hidden: the upgrade sequence can hide the menu before it asks
			// the tabs to animate.
			RegisterListener<ComponentedUnitVO, bool>(unitUpgradedSignal, OnUnitUpgraded, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
		}

		/// <summary>
		/// The upgraded unit is a new definition (its next level), so it is matched by class.
		/// </summary>
		private void OnUnitUpgraded(ComponentedUnitVO upgradedUnit, bool success)
		{
			if (!success || upgradedUnit == null || view.associatedUnit == null)
			{
				return;
			}

			if (upgradedUnit.unit_class == view.associatedUnit.unitClass)
			{
				view.SetUpgradedLevel(upgradedUnit.upgrade_level);
			}
		}
	}
}
