/*
 * The create-battle view: the friends and map lists, the start button and labels that
 * BattleCreationMediator drives. SetStartActive shows or hides the button, its border shine and
 * its collider together. SetNoFriendsView hides the list titles, shows the no-friends label, and
 * enables start relabelled for a random opponent. The back button sends a signal, and the mediator
 * answers it by popping the modal.
 */
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class BattleCreationView : View, IBackButtonEnabledView
    {
        public FriendsListView friendsListView;
        public MapListView mapsListView;
        public InputDetectable startBattleInputDetectable;
        public LocalizedLabel objectiveDescriptionLabel;
		public GameObject borderShine;
		public ButtonPresentableView buttonPresentable;
		public LocalizedLabel startBattleLocalizedLabel;
		public LocalizedLabel noFriendsLocalizedLabel;
		
		[Inject]
        public ViewBackButtonActivationSignal viewBackButtonActivationSignal { get; set; }
		
   		public void SetObjectiveDescription(string objDescription)
   		{
   			// Both parts are localized, then joined as "{goal}: {description}".
   			objectiveDescriptionLabel.localizedText = string.Format("{0}: {1}", Localization.Get("CREATE_BATTLE_GOAL"), Localization.Get(objDescription));
   		}
        
        public void DispatchBackButtonSignal()
        {
        	viewBackButtonActivationSignal.Dispatch();
        }

        public void SetStartActive(bool active)
        {
            // The object is activated before any present call so the present runs on an active
            // button.
            buttonPresentable.gameObject.SetActive(active);
            
            if(active)
            {
				// The present animation runs only from the Uninitialized or Started state. In any
				// other state the button is just activated.
				if(buttonPresentable.state == PresentState.Uninitialized || buttonPresentable.state == PresentState.Started)
				{
					// show button
					buttonPresentable.PresentView(true);

				}
            }
			
			this.borderShine.SetActive(active);
			// The collider is switched with the visuals, so a hidden or disabled button no longer
			// takes taps.
			startBattleInputDetectable.GetComponent<BoxCollider>().enabled = active;
        }
        
        public void SetTitlesActive(bool active)
        {
			friendsListView.titleLocalizedLabel.gameObject.SetActive(active);	        	
			mapsListView.titleLocalizedLabel.gameObject.SetActive(active);
        }
        
        public void SetNoFriendsLabelActive(bool active)
        {
        	noFriendsLocalizedLabel.gameObject.SetActive(active);
        }
        
        public void SetNoFriendsView()
        {
        	SetTitlesActive(false);
        	SetNoFriendsLabelActive(true);
        	
        	// Start is enabled here with no opponent chosen, which sends the mediator's
        	// OnStartBattle to quick match.
        	SetStartActive(true);
        	startBattleLocalizedLabel.SetLabel("RANDOM_PLAYER"); 
        }
    }
}
