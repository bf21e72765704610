/*
 * Holds the end-turn button's two visual containers, its click targets and its current
 * EndTurnButtonState. SetEnabledState ties the collider, the state and the visuals together.
 * OnEnable and OnDisable call it, so activating the object always resets it to Initilized and
 * deactivating it resets it to Disabled.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa {

    [RequireComponent(typeof(InputDetectable))]
    public class EndTurnButtonView : View {

        public GameObject initializedStateContainer;

        public GameObject confirmingStateContainer;

        public LocalizedLabel unmovedUnitsLabel;
        public InputDetectable buttonInitializedInputDetectable;
        public InputDetectable buttonConfirmingInputDetectable;
        public InputDetectable cancelInputDetectable;
        /// <summary>
        /// Not serialized, so the state always starts as Disabled instead of a value saved in the
        /// scene.
        /// </summary>
        [NonSerialized]
        public EndTurnButtonState endTurnButtonState = EndTurnButtonState.Disabled;
        public BoxCollider buttonCollider;

        protected void OnEnable() {
            SetEnabledState(true);
        }

        protected void OnDisable() {
            SetEnabledState(false);
        }

        /// <summary>
        /// Sets the collider, state and visuals together; true gives Initilized and false gives
        /// Disabled, whatever the previous state was.
        /// </summary>
        public void SetEnabledState(bool enabled) {
            this.buttonCollider.enabled = enabled;
            this.endTurnButtonState = enabled ? EndTurnButtonState.Initilized : EndTurnButtonState.Disabled;
            this.SetVisualState(this.endTurnButtonState);
        }

        public void SetVisualState(EndTurnButtonState buttonState) {
            // Disabled and Confirmed hide both containers, Initilized and Cancelled show only the
            // initialized one, and Confirming shows only the confirming one.
            switch(buttonState) {
                case EndTurnButtonState.Disabled:
                case EndTurnButtonState.Confirmed:
                    this.initializedStateContainer.SetActive(false);
                    this.confirmingStateContainer.SetActive(false);
                    break;
                case EndTurnButtonState.Initilized:
                case EndTurnButtonState.Cancelled:
                    this.initializedStateContainer.SetActive(true);
                    this.confirmingStateContainer.SetActive(false);
                    break;
                case EndTurnButtonState.Confirming:
                    this.initializedStateContainer.SetActive(false);
                    this.confirmingStateContainer.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Only toggles the label's visibility, shown for any nonzero count; the label text is not
        /// set here.
        /// </summary>
        public void SetUnmovedUnits(int unmovedUnits) {
            unmovedUnitsLabel.gameObject.SetActive(!(unmovedUnits == 0));
        }
    }
}
