/*
 * A stat bar that runs the base UnitStatView update and then writes the raw integer into a label,
 * for example 1200 as "1200". ExecuteInEditMode lets it run in the editor too.
 */
using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(UIWidget))]
    [ExecuteInEditMode]
    public class UnitMoreInfoStatsBarView : UnitStatView
    {
        public LocalizedLabel valueLabel;

        [Range(0, 100)]
        [Header("DebugPreview")]
        public float debugFill;

        public override void UpdateValues(int value)
        {
            base.UpdateValues(value);
            valueLabel.SetLabel(value.ToString());
        }
    }
}
