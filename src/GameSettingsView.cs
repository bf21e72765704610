/*
 * Holds the settings screen's widget references and turns edits to the server host and data branch
 * inputs into string signals for a listener. It anchors itself to the main view in Awake. On each
 * enable, it shows the debug buttons only when the debug settings flag is set and returns to the
 * general settings tab.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
	public class GameSettingsView : View
	{
		public InputDetectable LogoutInputDetectable;
		public InputDetectable SoundFxInputDetectable;
		public InputDetectable MusicInputDetectable;
		public InputDetectable TutorialResetInputDetectable;
		public InputDetectable customerSupportInputDetectable;
		public InputDetectable termsAndConditionsInputDetectable;
		public InputDetectable privacyPolicysInputDetectable;
		public InputDetectable GeneralSettingsTabInput;
		public InputDetectable CustomerSupportTabInput;
		public InputDetectable SendCustomerSupportInput;
		public InputDetectable FoceCrashInput;
		public GameObject GeneralSettingsGO;
		public GameObject CustomerSupportGO;
		public UIInput serverHostInput;
		public UIInput dataBranchInput;
		public UIInput customerSupportTextInput;
		public LocalizedLabel loginNameLabel;
		public LocalizedLabel buildVersionLabel;
		public UIToggle soundCheckbox;
		public UIToggle musicCheckbox;
		public InputDetectable dofInputDetectable;
		public InputDetectable colorCorrectInputDetectable;
		public UIToggle dofCheckbox;
		public UIToggle colorCorrectCheckbox;
		public GameObject debugButtons;
		public LocalizedLabel loggedInAsLabel;

		public InputDetectable fbLoginInputDetectable;

		public Signal<string> serverHostChangedSignal = new Signal<string>();
		public Signal<string> dataBranchChangedSignal = new Signal<string>();

		protected override void Awake()
		{
			base.Awake();

			// Stretches the widget over the main view's bounds with zero offsets.
			GetComponent<UIWidget> ().SetAnchor (UINavigationController.ViewByViewId (ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0);
		}

		public void OnServerHostUpdated()
		{
			// Dispatches the input's current value as it stands; GameSettingsMediator stores it
			// and persists it to PlayerPrefs.
			serverHostChangedSignal.Dispatch(serverHostInput.value);
		}

		public void OnDataBranchUpdated()
		{
			dataBranchChangedSignal.Dispatch(dataBranchInput.value);
		}

		/// <summary>
		/// The two panels are mutually exclusive: true shows general settings and hides customer
		/// support, and false does the reverse.
		/// </summary>
		public void ToggleGeneralSettings(bool active = true)
		{
			GeneralSettingsGO.SetActive(active);
			CustomerSupportGO.SetActive(!active);
		}

		protected void OnEnable()
		{
			debugButtons.SetActive(GameProperties.debugSettingsMenu);
			ToggleGeneralSettings();
		}
	}
}
