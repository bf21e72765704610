/*
 * Trigger action that resolves the instance bound to the given signal Type from the cross-context
 * injection binder. It dispatches that instance with no arguments and completes in the same step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("DispatchSimpleSignal", "Dispatch event", "Event", "Dispatches a simple signal.", "Dispatch ({0}) signal.")]
    public class DispatchSignalTriggerAction : TriggerAction
    {
        [Inject(GameSceneInjection.INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder { get; set; }

        [TriggerParam(0, "Signal")]
        private System.Type signalType
        {
            get
            {
                return GetParamValue<Type>(0);
            }
        }

        public override IEnumerator Execute()
        {
            // The cast throws InvalidCastException when the bound instance is not a Signal, so the
            // parameter must name a Signal type.
            Signal signal = (Signal)injectionBinder.GetInstance(signalType);
            signal.Dispatch();

            yield break;
        }
    }
}
