/*
 * Holds the Facebook button's input and whether the button should disappear after login.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class FacebookButtonView : View
    {
        public InputDetectable facebookButtonInput;
        public bool hideOnLogin = true;
    }
}
