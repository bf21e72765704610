/*
 * Base for trigger actions that wait until a UI element with an ID chosen by the subclass is
 * pressed. Execute first asks triggerIdService to find an ID that IsCorrectID accepts, and ends at
 * once with an error if none is found. When exclusive is true, it installs an input filter for the
 * duration of the wait. It listens on uiTriggerPressedSignal until a matching ID arrives, then
 * unsubscribes and clears the filter.
 */
using System.Collections;
using UnityEngine;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    public abstract class BaseWaitUntilIDClicked : TriggerAction
    {
        private bool waitingForClick;

        [Inject]
        public UITriggerPressedSignal uiTriggerPressedSignal { get; set; }
        [Inject]
        public ITriggerIDService triggerIdService { get; set; }
        [Inject]
        public IInputService inputService { get; set; }
        
        protected abstract bool exclusive { get; }

        public override IEnumerator Execute()
        {
            if (!triggerIdService.FindId(IsCorrectID))
            {
                Logger.Error("Trigger id service failed to find correct id");
                yield break;
            }

            if (exclusive)
            {
                inputService.SetInputFilter(InputFilter);
            }

            waitingForClick = true;

            uiTriggerPressedSignal.AddListener(OnIDClicked);

            while (waitingForClick)
            {
                yield return null;
            }

            uiTriggerPressedSignal.RemoveListener(OnIDClicked);

            if (exclusive)
            {
                inputService.ClearCurrentFilter();
            }

            yield break;
        }

        protected abstract bool IsCorrectID(string id);

        private void OnIDClicked(string id)
        {
            if (IsCorrectID(id))
            {
                waitingForClick = false;
            }
        }

        /// <summary>
        /// Returns false only for an object whose TriggerIDComponent carries an accepted ID.
        /// Objects without the component, and all other objects, return true, so the target is the
        /// single object the filter treats differently.
        /// </summary>
        private bool InputFilter(GameObject go)
        {
            TriggerIDComponent triggerIdComponent = go.GetComponent<TriggerIDComponent>();

            if (triggerIdComponent == null)
            {
                return true;
            }

            if (IsCorrectID(triggerIdComponent.id))
            {
                return false;
            }

            return true;
        }
    }
}
