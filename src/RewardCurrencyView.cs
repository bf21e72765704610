/*
 * Shows a currency amount. CountUpAmount writes the amount straight into the label as plain
 * digits.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class RewardCurrencyView : View
    {
        public UILabel amountLabel;

        public void CountUpAmount(int amount, float time)
        {
            amountLabel.text = amount.ToString();
        }
    }
}
