/*
 * Shows the two players' scores. Init looks up "{0}pts" as a localization key and uses the result
 * as the format string for each score.
 */
using UnityEngine;

namespace RalveZa
{
	public class BattleScore : MonoBehaviour
	{
		public LocalizedLabel myScoreLocalizedLabel;
		public LocalizedLabel theirScoreLocalizedLabel;
		public LocalizedLabel vsLocalizedLabel;

		public BattleScore()
		{
		
		}
		
		public void Init(string myPoints, string theirPoints)
		{
			// With the key untranslated and myPoints "120", the label reads "120pts".
			myScoreLocalizedLabel.localizedText = string.Format(Localization.Get("{0}pts"), myPoints);
			theirScoreLocalizedLabel.localizedText = string.Format(Localization.Get("{0}pts"), theirPoints);
		}
		
	}
}
