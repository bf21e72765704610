using strange.extensions.mediation.impl;
using UnityEngine;
using Facebook.Unity;

namespace RalveZa
{
	public class GameSettingsMediator : ListenerMediator
	{
		[Inject] public GameSettingsView view { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public IUserModel userModel { get; set; }

		[Inject] public CSSignal csSignal { get; set; }
		[Inject] public LoginSignal loginSignal { get; set; }
		[Inject] public FacebookLoginChangeSignal facebookLoginChangeSignal { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener<InputDetectable>(view.LogoutInputDetectable.inputClickSignal, OnLogout);
			RegisterListener<InputDetectable>(view.fbLoginInputDetectable.inputClickSignal, OnLogin);
			RegisterListener<InputDetectable>(view.SoundFxInputDetectable.inputClickSignal, OnSoundFx);
			RegisterListener<InputDetectable>(view.MusicInputDetectable.inputClickSignal, OnMusic);
			RegisterListener<InputDetectable>(view.TutorialResetInputDetectable.inputClickSignal, OnResetTutorial);
			RegisterListener<InputDetectable>(view.dofInputDetectable.inputClickSignal, OnDof);
			RegisterListener<InputDetectable>(view.colorCorrectInputDetectable.inputClickSignal, OnColor);
			RegisterListener<string>(view.serverHostChangedSignal, OnServerHostChanged);
			RegisterListener<string>(view.dataBranchChangedSignal, OnDataBranchChanged);
			RegisterListener<InputDetectable>(view.customerSupportInputDetectable.inputClickSignal, OnCustomerSupportButtonClicked);
			RegisterListener<InputDetectable>(view.GeneralSettingsTabInput.inputClickSignal, OnGeneralSettings);
			RegisterListener<InputDetectable>(view.CustomerSupportTabInput.inputClickSignal, OnCustomerSupport);
			RegisterListener<InputDetectable>(view.SendCustomerSupportInput.inputClickSignal, OnSendCustomerSupport );
			RegisterListener<InputDetectable>(view.FoceCrashInput.inputClickSignal, OnForceCrash);
			RegisterListener<InputDetectable>(view.termsAndConditionsInputDetectable.inputClickSignal, OnTermsAndConditions);
			RegisterListener<InputDetectable>(view.privacyPolicysInputDetectable.inputClickSignal, OnPrivacyPolicy);
			RegisterListener<bool>(facebookLoginChangeSignal, OnFacebookLoginChange);
		}

		protected override void OnConfigReady ()
		{
			UpdateLoginStatus();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		private void UpdateLoginStatus()
		{
			bool sanitizeLogin = false;

			#if !(UNITY_EDITOR || UNITY_ANDROID)
			sanitizeLogin = true;
			#endif

			if (FB.IsLoggedIn)
			{
				view.loggedInAsLabel.SetLabel ("LOGGED_IN_AS");
				view.loginNameLabel.gameObject.SetActive (true);
				view.loginNameLabel.SetLabel (userModel.username);

				// on live builds, we require that user logs out and back in hard closing the app
				// in order to verify, a hive logout or a facebook logout still results in a hard close in the game
				if (sanitizeLogin)
				{
					view.LogoutInputDetectable.gameObject.SetActive (true);
				}

				view.fbLoginInputDetectable.gameObject.SetActive (false);
			}
			else
			{
				view.loggedInAsLabel.SetLabel ("NOT_LOGGED_IN");
				view.loginNameLabel.gameObject.SetActive (false);
				view.LogoutInputDetectable.gameObject.SetActive (false);
				view.fbLoginInputDetectable.gameObject.SetActive (true);
			}
		}

		private void OnForceCrash(InputDetectable input)
		{
			HockeyAppPlugin.ForceAppCrash();
		}

		public void OnServerHostChanged(string host)
		{
			GameProperties.serverHost = host;
			PlayerPrefs.SetString(PlayerPrefsString.SERVER_HOST.key, host);
		}

		public void OnDataBranchChanged(string branch)
		{
			GameProperties.dataBranch = branch;
			PlayerPrefs.SetString(PlayerPrefsString.DATA_BRANCH.key, branch);
		}

		private void OnLogout(InputDetectable input)
		{
			FB.Logout();
			view.loginNameLabel.SetLabel ("NOT_LOGGED_IN");

			userModel.turboSessionToken = null;
			userModel.facebookAccessToken = null;

			Logger.Debug ("Logged out of FB, forcing a hard close of the app");

			// on both the iOS and Android versions, a hard close of the app is required(at least in v2.9.6)
			Application.Quit();
		}

		private void OnLogin(InputDetectable input)
		{
			loginSignal.Dispatch (TurboAuthProvider.FACEBOOK);
		}

		private void OnFacebookLoginChange(bool loggedIn)
		{
			UpdateLoginStatus ();
		}

		private void OnResetTutorial(InputDetectable input)
		{
		}

		private void OnSoundFx(InputDetectable input)
		{
			bool soundOn = input.gameObject.GetComponent<UIToggle>().value;
			if (soundOn)
			{
				PlayerPrefs.SetInt(PlayerPrefsInt.AUDIO_SOUNDFX_ON.key, 1);
				audioService.SetFXActive(true);
			}
			else
			{
				PlayerPrefs.SetInt(PlayerPrefsInt.AUDIO_SOUNDFX_ON.key, 0);
				audioService.SetFXActive(false);
			}
		}

		private void OnMusic(InputDetectable input)
		{
			bool musicOn = input.gameObject.GetComponent<UIToggle>().value;
			if (musicOn)
			{
				PlayerPrefs.SetInt(PlayerPrefsInt.AUDIO_MUSIC_ON.key, 1);
				audioService.SetMusicActive(true);
			}
			else
			{
				PlayerPrefs.SetInt(PlayerPrefsInt.AUDIO_MUSIC_ON.key, 0);
				audioService.SetMusicActive(false);
			}
		}
            
		private void OnDof(InputDetectable input)
		{
			var enabled = input.gameObject.GetComponent<UIToggle>().value;

			if (enabled)
			{
				PlayerPrefs.SetInt("PostFx_DofBloom_ON", 1);
			} 
			else
			{
				PlayerPrefs.SetInt("PostFx_DofBloom_ON", 0);
			}
		}

		private void OnColor(InputDetectable input)
		{
			var enabled = input.gameObject.GetComponent<UIToggle> ().value;

			if (enabled) 
			{
				PlayerPrefs.SetInt ("PostFx_ColorCorrection_ON", 1);
			}
			else
			{
				PlayerPrefs.SetInt ("PostFx_ColorCorrection_ON", 0);
			}
		}

		private void OnDeployUnitsActive (InputDetectable input)
		{
			var enabled = input.gameObject.GetComponent<UIToggle>().value;

			PlayerPrefs.SetInt("DEBUG_DeployUnitsActive", enabled ? 1 : 0);
		}

		private void OnGeneralSettings(InputDetectable input)
		{
			view.ToggleGeneralSettings();
		}

		private void OnCustomerSupport(InputDetectable input)
		{
			view.ToggleGeneralSettings(false);
		}

		private void OnSendCustomerSupport(InputDetectable input)
		{
			var userMessage = view.customerSupportTextInput.label.text;

			csSignal.Dispatch(new CSSignalParams(OnCSComplete, userMessage));

			view.SendCustomerSupportInput.gameObject.SetActive(false);
			view.customerSupportTextInput.gameObject.SetActive(false);
		}

		private void OnCSComplete()
		{
			view.SendCustomerSupportInput.gameObject.SetActive(true);
			view.customerSupportTextInput.gameObject.SetActive(true);
			view.customerSupportTextInput.label.text = null;
			view.ToggleGeneralSettings();
		}

		private void OnCustomerSupportButtonClicked(InputDetectable input)
		{
            Helpshift.HelpshiftSdk.getInstance().showFAQs(new System.Collections.Generic.Dictionary<string, object>() { { "enableContactUs", "after_viewing_faqs" } });
		}

		private void OnTermsAndConditions(InputDetectable input)
		{
			Application.OpenURL("https://publisher.example/mobile-terms-and-conditions/");
		}

		private void OnPrivacyPolicy(InputDetectable input)
		{
			Application.OpenURL("https://publisher.example/mobile-privacy-policy/");
		}

		public override void OnRegister()
		{
			base.OnRegister();

			view.buildVersionLabel.SetLabel(BundleVersion.version);
            
			/*Debug settings*/
			view.serverHostInput.value = GameProperties.serverHost;
			view.serverHostInput.UpdateLabel();
			view.dataBranchInput.value = GameProperties.dataBranch;
			view.dataBranchInput.UpdateLabel();

			var soundsFxOn = 1;

			if (PlayerPrefs.HasKey(PlayerPrefsInt.AUDIO_SOUNDFX_ON.key))
			{
				soundsFxOn = PlayerPrefs.GetInt(PlayerPrefsInt.AUDIO_SOUNDFX_ON.key);
			}

			var musicOn = 1;
			if (PlayerPrefs.HasKey(PlayerPrefsInt.AUDIO_MUSIC_ON.key))
			{
				musicOn = PlayerPrefs.GetInt(PlayerPrefsInt.AUDIO_MUSIC_ON.key);
			}
			if (soundsFxOn < 1)
			{
				view.soundCheckbox.value = false;
			}
			if (musicOn < 1)
			{
				view.musicCheckbox.value = false;
			}
		}
	}
}
