/*
 * Holds the name-entry widgets and sets the status label and the Done button's state.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa {

	public class CreateUserNameView : View {
		public InputDetectable doneInputDetectable;
		public LocalizedLabel statusLabel;
		public UIInput nameInput;

		/// <summary>
		/// isError defaults to true, so messages show in red unless false is passed, which shows
		/// them in green.
		/// </summary>
		public void SetStatusMessage(string msg, bool isError = true){
			statusLabel.gameObject.SetActive (true);
			statusLabel.SetLabel(msg);
			if (isError) {
				statusLabel.label.color = Color.red;
			} else {
				statusLabel.label.color = Color.green;
			}

		}
			
		public void ClearStatusMessage(){
			statusLabel.gameObject.SetActive (false);
		}
			
		/// <summary>
		/// Done is switched in both its look and its collider, so a disabled button neither looks
		/// active nor takes clicks. UpdateValues runs only when enabling.
		/// </summary>
		public void SetDoneButtonActive(bool active){
			DefaultButtonView doneButtonView = doneInputDetectable.GetComponent<DefaultButtonView>();
			BoxCollider doneButtonBoxCollider = doneInputDetectable.GetComponent<BoxCollider>();

			if (active) {
				doneButtonView.SetButtonEnabled (true);
				doneButtonView.UpdateValues ();
				doneButtonBoxCollider.enabled = true;
			} else {
				doneButtonView.SetButtonEnabled (false);					
				doneButtonBoxCollider.enabled = false;

			}
			
		}

	}
}
