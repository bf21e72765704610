/*
 * Relays UI event messages such as OnPress, OnClick, OnDrag and OnKey to per-instance signals.
 * Each signal is dispatched with this component as sender, so listeners can tell which object
 * fired. Clicks also send an analytics record that names the button by its place in the hierarchy.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.context.api;

namespace RalveZa
{
    /// <summary>
    /// Indicates that a given MonoBehaviour receives User input so that the InputManager can
    /// pass messages appropriately.
    /// </summary>
	public class InputDetectable : View
	{
		/// <summary>
		/// Each instance owns its signals, so listeners subscribe on the component itself.
		/// </summary>
		public readonly InputDownSignal inputDownSignal = new InputDownSignal();
        public readonly InputUpSignal inputUpSignal = new InputUpSignal();
        public readonly InputReleaseSignal inputReleaseSignal = new InputReleaseSignal();
        public readonly InputClickSignal inputClickSignal = new InputClickSignal();
        public readonly InputDoubleClickSignal inputDoubleClickSignal = new InputDoubleClickSignal();
        public readonly InputSelectSignal inputSelectSignal = new InputSelectSignal();
        public readonly InputDeselectSignal inputDeselectSignal = new InputDeselectSignal();
        public readonly InputDragSignal inputDragSignal = new InputDragSignal ();
        public readonly InputDropSignal inputDropSignal = new InputDropSignal ();
        public readonly InputTextSignal inputTextSignal = new InputTextSignal ();
        public readonly InputKeySignal inputKeySignal = new InputKeySignal ();

        public GameObject forwardToTarget;

        [Inject]
        public IAnalyticsService analyticsService { get; set; }

        public void OnPress(bool isDown)
        {
            // Press down and release map here; inputUpSignal is sent from OnClick instead.
            if (isDown) inputDownSignal.Dispatch (this);
            else inputReleaseSignal.Dispatch (this);
        }

        public void OnClick()
        {
            // Up is dispatched before click, and tracking runs after both.
            inputUpSignal.Dispatch (this);
            inputClickSignal.Dispatch (this);

            TrackClicks(gameObject);
        }

        public void OnDoubleClick()
        {
            inputDoubleClickSignal.Dispatch(this);
        }

        public void OnSelect(bool selected)
        {
            if (selected) inputSelectSignal.Dispatch (this);
            else inputDeselectSignal.Dispatch (this);
        }

        public void OnDrag(Vector2 delta)
        {
            inputDragSignal.Dispatch (this, delta);
        }

        public void OnDrop(GameObject drag)
        {
            inputDropSignal.Dispatch (this, drag);
        }

        public void OnInput(string text)
        {
            inputTextSignal.Dispatch (this, text);
        }

        public void OnKey(KeyCode key)
        {
            inputKeySignal.Dispatch (this, key);
        }

        private void TrackClicks(GameObject go)
        {
            string identifier = GenerateButtonClickIdentifier(go);

            // Without an injected analytics service the click goes unrecorded, though the
            // identifier is still built.
            if (analyticsService != null)
                analyticsService.SendRecord(new ButtonClickAnalyticsRecord(identifier), EAnalyticsRecordFilter.Turbo, false);
        }

        /// <summary>
        /// Builds the identifier from up to two ancestors plus the button name. For example, a
        /// button Play under Menu under Root gives Root\Menu\Play, a button with no parent gives
        /// just Play, and a null object gives an empty string.
        /// </summary>
        private string GenerateButtonClickIdentifier(GameObject go)
        {
            string identifier = string.Empty;

            if (go != null)
            {
                // retrieve the names of the grandparent and parent
                string btnName = string.Empty;
                string parentName = string.Empty;
                Transform parent = go.transform.parent;
                if (parent != null)
                {
                    Transform grandParent = parent.parent;
                    if (grandParent != null)
                    {
                        parentName += grandParent.name + "\\";
                    }

                    parentName += parent.name + "\\";
                }

                // A tab bar item is named after the view it activates, through
                // UINavigationController.ViewIdToViewName, instead of by its game object name.
                if (go.GetComponent<TabBarItemView>() != null)
                {
                    var navigationController = UINavigationController.ViewIdToViewName(go.GetComponent<TabBarItemView>().activatedViewId);
                    btnName = navigationController;
                }
                else
                {
                    btnName = go.name;
                }


                identifier = parentName + btnName;
            }

            return identifier;
        }
    }
}
