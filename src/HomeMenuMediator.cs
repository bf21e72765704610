/*
 * Drives the home menu screen. Once configuration is ready, it shows the garage scene, initialises
 * the view with the inventory's current unit, attaches badges, starts the garage music and enables
 * the unit directory button. Events from the view's presentation turn garage dragging on once the
 * menu is fully presented. Dragging goes off again when the menu starts hiding or when any button
 * pushes a modal view through GoToView. A delayed coroutine opens the message portal when news
 * items exist, and it starts again each time the application resumes or regains focus.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa {
	public class HomeMenuMediator : ListenerMediator {
        /// <summary>
        /// Handle returned by the audio service. It is only assigned while it is still null, so
        /// repeated config callbacks do not start a second music loop.
        /// </summary>
        private AudioSource musicAudioSource;

        [Inject]
		public HomeMenuView view { get; set;}

        [Inject]
        public HqPresentedSignal hqPresentedSignal { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public IUnitInventoryService unitInventoryService { get; set; }

        [Inject]
        public IAudioService audioService { get; set;}

        [Inject]
        public IUnitDataProvider unitData { get; set; }

        [Inject]
        public IComponentedUnitFactory componentedUnitFactory { get; set; }

        [Inject]
        public GarageSceneSetDraggingEnabledSignal garageSceneSetDraggingEnabledSignal { get; set; }

        [Inject]
        public IBadgesService badgesService { get; set; }

        [Inject]
        public IMessagePortalService messagePortalService { get;set; }

        [Inject] 
        public GarageToggleSceneVisibilitySignal toggleGarageSceneVisibilitySignal { get;set; }

        [Inject]
        public UnitDirectoryButtonEnabledSignal unitDirectoryButtonEnabledSignal { get; set; }

		protected override void OnConfigReady() {
			base.OnConfigReady();

			// The social login button is shown only while FB.IsLoggedIn is false.
			view.facebookButton.gameObject.SetActive( !FB.IsLoggedIn );

			toggleGarageSceneVisibilitySignal.Dispatch( true );

			ComponentedUnitModel currentDravavik = unitInventoryService.currentDravavik;

			// Init stores the unit and runs the view's presenting logic, which applies the unit to
			// the garage scene only the first time.
			view.Init( currentDravavik );

			badgesService.AddBadgeToWidget( "achievements", view.achievementsButton.widget );
			badgesService.AddBadgeToWidget( "battles", view.battlesButton.widget );
			badgesService.UpdateKnownBadges();

			// The null check on audioService lets the menu configure itself even when no audio
			// service is injected; music is requested at volume 0.3.
			if (audioService != null && musicAudioSource == null) {
				musicAudioSource = audioService.PlayMusic( "Sounds/music/garage_loop2", 0.3f, false );
			}

            unitDirectoryButtonEnabledSignal.Dispatch( true );

            StartCoroutine( WaitThenShowMessagePortal() );
		}

        /// <summary>
        /// Resuming from pause (paused is false) re-runs the portal check, so news that arrived
        /// while paused can still be shown.
        /// </summary>
        private void OnApplicationPause(bool paused) {
            if (!paused) {
                StartCoroutine( WaitThenShowMessagePortal() );
            }
        }

        private void OnApplicationFocus(bool hasFocus) {
            if (hasFocus) {
                StartCoroutine( WaitThenShowMessagePortal() );
            }                        
        }

        /// <summary>
        /// After the 1.5 second delay, the portal is pushed as a modal view only if the service
        /// reports news items; otherwise nothing happens.
        /// </summary>
        private IEnumerator WaitThenShowMessagePortal() {
            yield return new WaitForSeconds( 1.5f ); // wait for things to settle before bringing up message portal
            if (messagePortalService.AreThereNewsItemsToShow()) {
                GoToView( ViewId.MESSAGE_PORTAL );
            }
        }

        /// <summary>
        /// The three presentable view events manage the garage scene, and each of the seven button
        /// click signals routes to one ViewId through GoToView.
        /// </summary>
        protected override void RegisterListeners () {
			base.RegisterListeners ();

			RegisterListener( 	view.presentableView.onPresenting,
								OnMenuPresenting	);

			RegisterListener( 	view.presentableView.onPresented,
					            OnMenuPresented );

            RegisterListener(   view.presentableView.onHiding,
                                OnMenuHiding );
                    
            RegisterListener( 	view.battlesButton.inputDetectable.inputClickSignal, 
	                            OnBattlesClicked);

			RegisterListener( 	view.dravavikUpgradesButton.inputDetectable.inputClickSignal, 
				                OnDravavikUpgradesClicked);

			RegisterListener( 	view.unitUpgradesButton.inputDetectable.inputClickSignal,
				                OnUnitsCustomizeClicked );

			RegisterListener( 	view.achievementsButton.inputDetectable.inputClickSignal,
					            OnAchievementsClicked );

			RegisterListener( 	view.leaderboardsButton.inputDetectable.inputClickSignal,
				                OnLeaderboardClicked );

			RegisterListener( 	view.settingsButton.inputDetectable.inputClickSignal,
				                OnSettingsClicked );
			
			RegisterListener( 	view.dailyQuestsButton.inputDetectable.inputClickSignal,
					            OnDailyQuestClicked );            			
		}

		/// <summary>
		/// On every presentation the garage scene is made visible again, and the view re-anchors
		/// itself and re-enters HQ mode.
		/// </summary>
		private void OnMenuPresenting() {

			toggleGarageSceneVisibilitySignal.Dispatch( true );

			view.OnPresenting();
		}

		private void OnMenuPresented() {			
            // Dragging is enabled only once presentation has finished, with the view's gesture
            // detectable as the input source; HQ-presented listeners are notified afterwards.
            garageSceneSetDraggingEnabledSignal.Dispatch( true, view.garageInputView.gestureDetectable );
            hqPresentedSignal.Dispatch();
        }

        private void OnMenuHiding() {
            // Dragging is switched off as soon as hiding starts, mirroring how it is only switched
            // on in OnMenuPresented.
            garageSceneSetDraggingEnabledSignal.Dispatch( false, view.garageInputView.gestureDetectable );   
        }

		private void OnBattlesClicked( InputDetectable input ) {
			GoToView( ViewId.BATTLESMENU );
		}

		private void OnDravavikUpgradesClicked( InputDetectable input ) {
            GoToView( ViewId.CEOGARAGE );
		}

		private void OnUnitsCustomizeClicked( InputDetectable input ) {
            GoToView( ViewId.UNIT_INVENTORY );
		}

		private void OnAchievementsClicked( InputDetectable input ) {
            GoToView( ViewId.ACHIEVEMENTS );
		}        

		private void OnLeaderboardClicked( InputDetectable input ) {
			GoToView( ViewId.LEADERBOARD );
		}

		private void OnSettingsClicked( InputDetectable input ) {
			GoToView( ViewId.GAME_SETTINGS );
		}

		private void OnDailyQuestClicked( InputDetectable input ) {
			GoToView( ViewId.DAILY_QUEST );
		}

		private void OnCampaign( InputDetectable input ) {
            GoToView( ViewId.PVE );
		}

        /// <summary>
        /// Each navigation from this menu disables garage dragging before pushing the modal view,
        /// so gestures on the new view do not move the garage; OnMenuPresented enables it again.
        /// </summary>
        private void GoToView( ViewId viewId ) {
            garageSceneSetDraggingEnabledSignal.Dispatch( false, view.garageInputView.gestureDetectable );
            navigationService.PushModalView( viewId );
        }

	}
}
