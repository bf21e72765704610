/*
 * Shows a price inside a button's indent: a currency icon, the amount as text, and tint colours
 * chosen by currency kind and by whether the player can afford it. Each SetCurrencyContent
 * overload ends in the (type, value) overload, which picks the visual type, sets the sprite and
 * label, and then calls UpdateVisuals. The overloads that take a funds flag store it first, so the
 * recolour that follows already uses the new value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIWidget))]
    public class DefaultButtonIndentCurrencyView : DefaultButtonIndentContentView, IVisualUpdatable
    {
        public enum VisualType : int
        {
            Soft = 0,
            Hard = 1, 
            Real = 2
        }

        const float TWEEN_DURATION = 0.08f;

        public VisualType visualType = VisualType.Soft;
        
        [Header("Currency")]
        public bool hasSufficientFunds = true;
        public UISprite insufficientFundsSprite;
        
        public void SetCurrencyContent(Dictionary<string, int> price)
        {
            // Takes the first entry, in dictionary enumeration order, whose amount is positive;
            // only that one currency is shown. When no entry is positive, the default pair has
            // Value 0 and nothing changes. For example, {soft: 0, hard: 5} shows hard, 5.
            KeyValuePair<string, int> currencyTypeAmountPair = price.FirstOrDefault(kv => kv.Value > 0);
            if (currencyTypeAmountPair.Value == 0)
            {
                return;
            }

            SetCurrencyContent(CurrencyType.GetTypeById(currencyTypeAmountPair.Key), currencyTypeAmountPair.Value);
        }
        
        public void SetCurrencyContent(Dictionary<string, int> price, bool hasSufficientFunds)
        {
            this.hasSufficientFunds = hasSufficientFunds;
            SetCurrencyContent(price);
        }

        public void SetCurrencyContent(CurrencyType type, int value)
        {
            // Any currency that is neither hard nor soft falls back to the Real visual.
            visualType = VisualType.Real;
            if ((string)type == CurrencyType.CURRENCY_HARD.id)
            {
                visualType = VisualType.Hard;
            }
            else if ((string)type == CurrencyType.CURRENCY_SOFT.id)
            {
                visualType = VisualType.Soft;
            }
            
            // The icon sprite name is the currency's texture name with "_small" appended, so a
            // sprite with that name must exist in the icon's atlas.
            icon.spriteName = type.textureName + "_small";
            label.SetLabel(value.ToString());

            UpdateVisuals();
        }

        public void SetCurrencyContent(CurrencyType type, int value, bool hasSufficientFunds)
        {
            this.hasSufficientFunds = hasSufficientFunds;
            SetCurrencyContent(type, value);
        }

        /// <summary>
        /// The label colour depends on both visualType and hasSufficientFunds, but Real always uses
        /// the same colour whatever the funds flag is.
        /// </summary>
        public void UpdateVisuals()
        {
            ColorID colour = ColorID.CurrencyReal;
            
            if (visualType == VisualType.Hard)
            {
                colour = hasSufficientFunds ? ColorID.CurrencyHardDefault : ColorID.CurrencyHardInsufficientFunds;
            }
            else if (visualType == VisualType.Soft)
            {
                colour = hasSufficientFunds ? ColorID.CurrencyDefault : ColorID.CurrencyInsufficientFunds;
            }

            //NOTE: High priority, so it does not get overridden when the ColorPairingView attached to the the same Global recalculates its tint
            label.label.SetActiveColorSwatch(colour, true, TWEEN_DURATION, GoEaseType.Linear);
            // The overlay sprite uses the neutral Default colour when the player can afford the
            // price and the insufficient-funds overlay colour when they cannot.
            insufficientFundsSprite.SetActiveColorSwatch(hasSufficientFunds ? ColorID.Default : ColorID.ButtonInsufficientFundsOverlay, true, TWEEN_DURATION, GoEaseType.Linear);
        }
    }
}
