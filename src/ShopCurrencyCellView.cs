/*
 * Shows a currency pack's icons in a grid: one base icon plus one for each threshold the amount
 * passes, with the grid's cell width shrinking as icons are added.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class ShopCurrencyCellView : View
    {
        public UILabel amount;

        public UIGrid iconGrid;
        public GameObject iconItem;

        public InputDetectable buyInput;

        public GameObject boosterItems;
        public LocalizedLabel boostDuration;
        public LocalizedLabel boostAmount;

        public GameObject backgroundPlate;
        public UITexture fancyBackgroundImage;

        public UIWidget slotMiddleBuyContainer;
        public UIWidget slotRightBuyContainer;
        public UIWidget slotLeftBuyContainer;

        public void AddIconsAccordingToTable (int amoutToUse, int[] iconCountTable)
        {
            // Starts at 1, so an amount at or below the first threshold still shows one icon.
            int icons = 1;

            for (int i = 0; i < iconCountTable.Length; i++)
            {
                // Assumes ascending thresholds, because counting stops at the first threshold not
                // strictly exceeded. With 50, 100, 1200, 2500, an amount of 1500 passes three and
                // gives 4 icons, and an amount of exactly 50 gives 1.
                if (amoutToUse > iconCountTable [i])
                {
                    icons++;
                }
                else
                {
                    break;
                }
            }
            SetNumberIcons (icons);
        }

        public void SetNumberIcons (int number)
        {
            // Instantiates number - 1 copies, so a count of 1 adds none; each copy is parented to
            // the grid and reset to zero position and unit scale.
            for (int i = 0; i < number - 1; i++)
            {
                GameObject starIcon = Instantiate (iconItem, Vector3.zero, Quaternion.identity) as GameObject;
                starIcon.transform.parent = iconGrid.transform;
                starIcon.transform.localPosition = Vector3.zero;
                starIcon.transform.localScale = Vector3.one;
            }

            // calculate the cell width for this icon grid
            iconGrid.cellWidth = 330f / number;
            // The 330 width is shared among the icons and capped at 130: 4 icons get 82.5 each,
            // while 2 icons would get 165 and are capped to 130.
            if (iconGrid.cellWidth > 130)
            {
                iconGrid.cellWidth = 130;
            }
            // Asks the grid to reposition so the new children take the new cell width.
            iconGrid.repositionNow = true;
        }
    }
}
