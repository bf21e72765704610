/*
 * Wires a Facebook button. A click dispatches a login request for the Facebook provider. A
 * login-change notice hides the whole object when the SDK reports a logged-in user and the view is
 * set to hide on login.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class FacebookButtonMediator : ListenerMediator
    {
        [Inject]
        public FacebookButtonView view {get;set;}

        [Inject]
        public LoginSignal loginSignal {get; set;}

        [Inject]
        public FacebookLoginChangeSignal facebookLoginChangeSignal {get; set;}

        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            RegisterListener(view.facebookButtonInput.inputClickSignal, OnFacebookClicked);
            RegisterListener(facebookLoginChangeSignal, OnFacebookLoginChange);
        }

        private void OnFacebookClicked(InputDetectable input)
        {
            loginSignal.Dispatch(TurboAuthProvider.FACEBOOK);
        }

        private void OnFacebookLoginChange(bool loggedIn)
        {
            // This checks FB.IsLoggedIn rather than the signal's loggedIn argument.
            if (FB.IsLoggedIn && view.hideOnLogin)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
