/*
 * Exposes the playback buttons as signals and controls which ones are visible. Start forwards each
 * button's click signal to a matching public signal that the mediator listens to. It then sets the
 * first layout: Play, Next Action, Next Turn and Exit shown, and Pause hidden. Each setter
 * activates or deactivates that button's GameObject, and SetControlsContainerVisibility does the
 * same for the parent container.
 */
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
	public class MatchPlaybackControlsView : View
	{
		/// <summary>
		/// These signals are created together with the object, so listeners can attach to them
		/// before Start connects the buttons.
		/// </summary>
		public Signal<InputDetectable> onPlayButtonClicked = new Signal<InputDetectable>();
		public Signal<InputDetectable> onPauseButtonClicked = new Signal<InputDetectable>();
		public Signal<InputDetectable> onNextActionButtonClicked = new Signal<InputDetectable>();
		public Signal<InputDetectable> onNextTurnButtonClicked = new Signal<InputDetectable>();
		public Signal<InputDetectable> onExitButtonClicked = new Signal<InputDetectable>();
		
		[SerializeField]
		private InputDetectable m_playButtonInputDetectable;
		
		[SerializeField]
		private InputDetectable m_pauseButtonInputDetectable;

		[SerializeField]
		private InputDetectable m_nextActionButtonInputDetectable;

		[SerializeField]
		private InputDetectable m_nextTurnButtonInputDetectable;

		[SerializeField]
		private InputDetectable m_exitButtonInputDetectable;

		[SerializeField]
		private GameObject m_controlsContainer;

		protected override void Start ()
		{
			base.Start ();

			// Using the Dispatch method group passes the clicked InputDetectable through to the
			// public signal unchanged.
			m_playButtonInputDetectable.inputClickSignal.AddListener(onPlayButtonClicked.Dispatch);
			m_pauseButtonInputDetectable.inputClickSignal.AddListener(onPauseButtonClicked.Dispatch);
			m_nextActionButtonInputDetectable.inputClickSignal.AddListener(onNextActionButtonClicked.Dispatch);
			m_nextTurnButtonInputDetectable.inputClickSignal.AddListener(onNextTurnButtonClicked.Dispatch);
			m_exitButtonInputDetectable.inputClickSignal.AddListener(onExitButtonClicked.Dispatch);

			SetPlayButtonVisibility (true);
			SetPauseButtonVisibility (false);
			SetNextActionButtonVisibility (true);
			SetNextTurnButtonVisibility(true);
		  	SetExitButtonVisibility(true);
		}
		
		public void SetControlsContainerVisibility(bool visible)
		{
			m_controlsContainer.SetActive(visible);
		}

		public void SetPlayButtonVisibility(bool visibility)
		{
			m_playButtonInputDetectable.gameObject.SetActive(visibility);
		}
		
		public void SetPauseButtonVisibility(bool visibility)
		{
			m_pauseButtonInputDetectable.gameObject.SetActive(visibility);
		}

		public void SetNextActionButtonVisibility(bool visibility)
		{
			m_nextActionButtonInputDetectable.gameObject.SetActive(visibility);
		}
		
		public void SetNextTurnButtonVisibility(bool visibility)
		{
			m_nextTurnButtonInputDetectable.gameObject.SetActive(visibility);
		}
		
		public void SetExitButtonVisibility(bool visibility)
		{
			m_exitButtonInputDetectable.gameObject.SetActive(visibility);
		}
	}
}
