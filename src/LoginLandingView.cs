/*
 * Exposes the login screen's inputs and a processing flag. Setting the flag shows or hides the
 * progress message, the spinner and a background collider together, and OnEnable clears it so the
 * screen opens idle.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class LoginLandingView : View
    {
        public InputDetectable startInputDetectable;
        public InputDetectable facebookSignInInputDetectable;
        public BoxCollider backgroundCollider;

        public GameObject processMessage;
        public GameObject loginErrorMessage;
        public GameObject spinner;

        private bool _processing;

        private void OnEnable()
        {
            processing = false;
        }

        public bool processing
        {
            get { return _processing; }
            set
            {
                _processing = value;

                processMessage.SetActive(value);
                backgroundCollider.gameObject.SetActive(value);
                spinner.SetActive(value);
            }
        }
    }
}
