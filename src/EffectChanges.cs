using System.Collections.Generic;

namespace RalveZa
{
    /// <summary>
    ///     <see cref="EffectChanges"/> is used to track changes to effects as a result of commands and phases.
    /// </summary>
    public class EffectChanges
    {
        /// <summary>The list of effects that are newly added.</summary>
        public List<EffectTuple> newEffects = new List<EffectTuple>();

        /// <summary>The list of effects that are removed.</summary>
        public List<EffectTuple> removedEffects = new List<EffectTuple>();

        /// <summary>
        ///     <para>The list of effects that are updated in some way.</para>
        ///     <para>
        ///         This includes changes to durations,
        ///         thresholds/multipliers of active effects and
        ///         any other state right now.
        ///     </para>
        /// </summary>
        public List<EffectTuple> updatedEffects = new List<EffectTuple>();

        /// <summary>
        /// Appends the other set's lists. Duplicates are kept, and the other set is left unchanged.
        /// </summary>
        public void Add(EffectChanges otherChanges)
        {
            newEffects.AddRange(otherChanges.newEffects);
            removedEffects.AddRange(otherChanges.removedEffects);
            updatedEffects.AddRange(otherChanges.updatedEffects);
        }
    }

    public class EffectTuple
    {
        public IComponentEffectModel effect;
        public UnitStatusEffectModel status;

        public EffectTuple(IComponentEffectModel effect, UnitStatusEffectModel status)
        {
            this.effect = effect;
            this.status = status;
        }
    }
}
