/*
 * Trigger action that blocks UI input while it runs. An empty tag turns all input off. Otherwise
 * it finds the element by tag, falls back to the trigger ID service, and installs a filter on that
 * element, or on everything else when exclude is set. waitingForUI is private and nothing in this
 * class sets it to false, so each wait runs until the coroutine is stopped from outside.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("DisableInput", "DisableInput", "UI", "Disable either any parts of UI - all, single element, everything but single element.", "Disables input from UI element with tag ({0}). If exclude ({1}) is specified reverses the action and disables everything but the element.")]
    public class DisableInputUIAction : TriggerAction
    {
        bool waitingForUI = false;
        GameObject uiGO = null;

        [Inject]
        public IInputService inputService { get; set; }

        [Inject]
        public ITriggerIDService uiTriggerIDService { get; set; }

        [TriggerParam(0, "UI tag")]
        private string uiTag
        {
            get
            {
                return GetParamValue<string>(0);
            }
        }

        [TriggerParam(1, "Exclude UI element")]
        private bool excludeUIElement
        {
            get
            {
                return GetParamValue<bool>(1);
            }
        }

        public override IEnumerator Execute()
        {
            waitingForUI = true;

            if (string.IsNullOrEmpty(uiTag))
            {
                // Runs the all-input wait as a nested coroutine. Input is turned back on only if
                // that coroutine reaches its end.
                yield return StartCoroutine(DisableAllUIInput());
            }
            else
            {
                uiGO = GameObject.FindGameObjectWithTag(uiTag);

                if (uiGO == null)
                {
                    uiGO = uiTriggerIDService.GetWidgetByID(uiTag);
                }

                if (uiGO == null)
                {
                    Logger.Warn("DisableInput couldn't find UI element with tag: " + uiTag);
                    yield break;
                }

                inputService.SetInputFilter(InputFilter);

                while (waitingForUI) { yield return null; }

                inputService.ClearCurrentFilter();
            }

            yield break;
        }

        private IEnumerator DisableAllUIInput()
        {
            inputService.SetInputState(false, null);
            while (waitingForUI) { yield return null; }
            inputService.SetInputState(true, null);
            yield break;
        }

        /// <summary>
        /// With exclude false, this returns true only for uiGO. With exclude true, it returns true
        /// for every other object.
        /// </summary>
        private bool InputFilter(GameObject go)
        {
            bool pred = excludeUIElement ? go != uiGO : go == uiGO;

            return pred;
        }
    }
}
