/*
 * Runs the login landing screen: it starts the login music once configuration is ready and turns a
 * start click into a login request for the platform provider. It mirrors login progress on the
 * view's processing overlay. The overlay is shown on start or Facebook sign-in clicks, hidden on a
 * login failure, and otherwise set to whatever the login process signal reports.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class LoginLandingMediator : ListenerMediator
    {
        [Inject]
        public LoginLandingView view { get; set; }

        [Inject]
        public LoginSignal loginSignal { get; set; }

        [Inject]
        public LoginFailSignal loginFailSignal { get; set; }

        [Inject]
        public LoginProcessSignal loginProcessSignal { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        protected override void OnConfigReady()
        {
            base.OnConfigReady();

            audioService.PlayMusic("Sounds/music/login", 0.3f, false);
        }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            RegisterListener<InputDetectable>((view.startInputDetectable.inputClickSignal), OnStart);
            RegisterListener<InputDetectable>(view.facebookSignInInputDetectable.inputClickSignal, OnFacebookSignIn);

            RegisterListener<LoginResponseVO>(loginFailSignal, OnLoginFail);
            RegisterListener<bool>(loginProcessSignal, OnLoginProcess);
        }

        void OnStart(InputDetectable input)
        {
            // The request is dispatched before the overlay is shown, so if a listener raises the
            // fail or process signal during this call, the next line overrides the state that
            // signal set.
            loginSignal.Dispatch(TurboAuthProvider.PLATFORM);

            view.processing = true;
        }

        void OnFacebookSignIn(InputDetectable input)
        {
            view.processing = true;
        }

        void OnLoginFail(LoginResponseVO response)
        {
            view.processing = false;
        }

        void OnLoginProcess(bool enabled)
        {
            view.processing = enabled;
        }
    }
}
