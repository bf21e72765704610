/*
 * Shows a given UnitRange as a threat range and hides it.
 */
using UnityEngine;

namespace RalveZa
{
    public interface IUnitThreatRangeService
    {
        void ShowThreatRange(UnitRange range);
        void HideRange();
    }
}
