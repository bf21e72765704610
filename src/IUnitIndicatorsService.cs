/*
 * Declares per-unit indicators: creating, destroying and looking up an indicator, damage and
 * attack previews, kill-shot and effective-shot icons, points and speech toggles, and a ready
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RalveZa;

namespace RalveZa
{
    public interface IUnitIndicatorsService
    {

        GameObject CreateUnitIndicator(UnitIndicator indicatorView);
        void DestroyUnitIndicator(UnitIndicator indicatorView);
        UnitIndicator GetUnitIndicator(UnitModel unitModel);
        /// <summary>
        /// Returns an IEnumerator so callers can yield on the update, and takes the hp value as an
        /// argument.
        /// </summary>
        IEnumerator UpdateAllIndicatorsForUnit(UnitModel unitModel, int unitHp);
        void SetDamagePreviewOnUnit(UnitModel unit, int damage);
        void HideDamagePreviewOnUnit(UnitModel unit);
        /// <summary>
        /// The active flag and damage are set in one call, while RemoveAttackIndicatorOnUnit takes
        /// only the unit.
        /// </summary>
        void SetAttackIndicatorOnUnit(UnitModel unit, bool active, int damage);
        void RemoveAttackIndicatorOnUnit(UnitModel unit);
        void ShowEffectiveAttackAwesome(UnitModel unit);
        /// <summary>
        /// isEffectiveShot defaults to false, so callers may pass only the kill-shot flag.
        /// </summary>
        void ShowAttackPreviewIcons(UnitModel unit, bool isKillShot, bool isEffectiveShot = false);
        void HideAttackPreviewIcons(UnitModel unit);
        void TogglePointsPreview(UnitModel unit, bool visible);
        void ToggleSpeechIndicatorAll(bool visible);
        void ToggleSpeechIndicator(UnitModel unit, bool visible);

        void SetUnitReadyState(UnitModel unit, bool active);
    }
}
