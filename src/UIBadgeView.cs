/*
 * Shows a count on a badge and hides all of the badge's children when the count is below one.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UIBadgeView : View
    {
        public LocalizedLabel numberLabel;

        public void SetNumber(int number)
        {
            // Groups digits by thousands with the current culture's separator, for example 12345
            // as 12,345 under an English culture.
            numberLabel.localizedText = string.Format("{0:#,###0}", number);

            if (number < 1)
            {
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
    }
}
