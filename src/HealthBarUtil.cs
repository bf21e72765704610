/*
 * Splits a maximum HP value into health-bar pips of about 25 HP each.
 */
using UnityEngine;

namespace RalveZa
{
	public static class HealthBarUtil
	{
		public static readonly int HP_PER_PIP = 25;

		public static void CalcHpBarSettings(int maxHP, out int numPips, out float hpPerPip)
		{
			// Rounds to the nearest whole count: maxHP 110 gives 110/25 = 4.4, so 4 pips, and
			// hpPerPip is then 110/4 = 27.5.
			numPips = Mathf.RoundToInt((float)maxHP / (float)HP_PER_PIP);
			hpPerPip = (float)maxHP / (float)numPips;
		}
	}
}
