/*
 * Declares coroutines that wait for a screen tap, with or without a timeout, plus setting the
 * input collider and a tap callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public interface ITapScreenService
    {
        IEnumerator WaitForScreenToBeTapped();
        IEnumerator WaitForScreenToBeTappedWithTimeout(float timeout);

        void SetColliderInputDetectable(InputDetectable input);
        void SetTapCallback(Action callback);
    }
}
