/*
 * Configures a feature lock: the object whose button state is driven, the tap input that
 * acknowledges it, and a callback told of each lock-state change.
 */
using strange.extensions.mediation.impl;
using System;
using UnityEngine;

namespace RalveZa
{
    public class FeatureLockView : View
    {
        public GameObject targetObject = null;
        public InputDetectable featureLockInput = null;
        public FeatureLockState lockState = FeatureLockState.Locked;
        public Action<FeatureLockState> OnStateChange;

        protected override void Awake()
        {
            if (targetObject == null)
            {
                targetObject = gameObject;
            }
            
            base.Awake();
        }
    }
}
