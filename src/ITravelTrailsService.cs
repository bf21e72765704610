/*
 * Declares trail effects from a source object to a target or to the profile. They run as
 * fire-and-forget calls or as a coroutine, with optional impact and completion callbacks and an
 * optional UIRoot, plus setting an ItemVO balance list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public interface ITravelTrailsService
    {
        void PlayTrail(GameObject source, GameObject target, TrailType type, Action onImpact = null,
            Action onComplete = null, bool dupSource = false, UIRoot customRoot = null);

        void PlayProfileTrail(GameObject source, TrailType type, Action onImpact = null, Action onComplete = null,
            bool dupSource = false, UIRoot customRoot = null);

        /// <summary>
        /// The coroutine form has no dupSource parameter, unlike both fire-and-forget calls.
        /// </summary>
        IEnumerator PlayTrailCoroutine(GameObject source, GameObject target, TrailType type, Action onImpact = null,
            Action onComplete = null, UIRoot customRoot = null);

        void SetUpdateBalance(List<ItemVO> updateBalance);
    }
}
