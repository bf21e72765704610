/*
 * Selection tile that sends its id on a signal when it gains focus or is clicked. Init stores the
 * id and signal, hooks OnFocusGained to the button, and fills in any background sprite, label or
 * title sprite that is assigned.
 */
using System.Collections.Generic;

namespace RalveZa
{
    using UnityEngine;
    using strange.extensions.mediation.impl;
    using strange.extensions.signal.impl;

    public class TitledSelectionView : View
    {
        //api fields
        public UIButton button;
        public UISprite backgroundSprite;
        public UILabel titleLabel;
        public UISprite titleSprite;

        private string _id;
        private Signal<string> _selectionSignal;

        public void Init(string id, string spriteName, string titleText, Signal<string> selectionSignal)
        {
            _id = id;

            // A UIButtonFocused takes precedence over a plain UIButton. The delegate list is
            // replaced rather than appended to, so calling Init again does not add a second
            // handler and removes any earlier ones.
            if (GetComponent<UIButtonFocused>() != null)
            {
                GetComponent<UIButtonFocused>().onFocus = new List<EventDelegate>();
                GetComponent<UIButtonFocused>().onFocus.Add(new EventDelegate(this, "OnFocusGained"));
            }
            else if (GetComponent<UIButton>() != null)
            {
                GetComponent<UIButton>().onClick = new List<EventDelegate>();
                GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnFocusGained"));
            }

            _selectionSignal = selectionSignal;

            if (backgroundSprite != null && spriteName != null)
            {
                backgroundSprite.spriteName = spriteName;
            }
            if (titleLabel != null && titleText != null)
            {
                titleLabel.text = titleText;
            }
            if (titleSprite != null && titleText != null)
            {
                // The title text also serves as a sprite name when a title sprite is assigned
                // instead of a label.
                titleSprite.spriteName = titleText;
            }
        }


        public void OnFocusGained()
        {
            if (_selectionSignal != null)
            {
                // Sends the id stored by Init; does nothing before Init has supplied a signal.
                _selectionSignal.Dispatch(_id);
            }
        }
        
    }
}
