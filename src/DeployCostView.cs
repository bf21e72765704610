/*
 * Shows the current deploy cost against the allowance on a label. It listens to an injected signal
 * from PostConstruct until the view is destroyed. Without a chassis the label shows a requirement
 * message in red. Otherwise it shows green within the limit, and red with an over-cost prefix
 * above it.
 */
using strange.extensions.mediation.impl;
using System;
using UnityEngine;

namespace RalveZa
{
    public class DeployCostView : View
    {
        public UILabel deployCostLabel;

        [Inject]
        public UpdateDeployCostViewSignal updateDeployCostViewSignal { get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
            updateDeployCostViewSignal.AddListener(UpdateWithDeployCost);
        }

        protected override void OnDestroy()
        {
            updateDeployCostViewSignal.RemoveListener(UpdateWithDeployCost);
        }

        private void UpdateWithDeployCost(int cost, int allowedCost, bool hasChassis)
        {
            string deployString = String.Empty;
            if (hasChassis)
            {
                // A cost equal to the allowance counts as within it, so 500 against 500 shows
                // green.
                if (cost > allowedCost)
                {
                    deployString = Localization.Get("Over Cost!") + " " + Localization.Get("$") + cost.ToString() + Localization.Get(" / ") + Localization.Get("$") + allowedCost;
                    deployCostLabel.color = Color.red;
                }
                else
                {
                    deployString = Localization.Get("Deploy Cost") + " " + Localization.Get("$") + cost.ToString() + Localization.Get(" / ") + Localization.Get("$") + allowedCost;
                    deployCostLabel.color = Color.green;
                }
            }
            else
            {
                deployString = Localization.Get("Requires Chassis");
                deployCostLabel.color = Color.red;
            }
            // The text is set through the LocalizedLabel component on the same object, not through
            // the label's text directly.
            deployCostLabel.GetComponent<LocalizedLabel>().SetLabel(deployString);
        }
    }
}
