/*
 * Popup-based form for match settings that keeps a default and an edited MatchSettingsVO plus
 * cached starting funds. OnEnable resets the edit and the popup labels, and ApplySettings then
 * loads a map's settings. AreSettingsSame compares only the first funds entry, fog and weather.
 */
using UnityEngine;
using System.Collections.Generic;

using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class MatchOptionsView : View
	{
		public OptionButtonWithPopup weatherPopup;
		public OptionButtonWithPopup fowPopup;
		public OptionButtonWithPopup objectivePopup;
		public UITexture objectiveTexture;
		public UIInput fundsInputField;


		public InputDetectable resetInputDetectable;

		public MatchSettingsVO currentDefaults;
		public MatchSettingsVO currentSettings;

		/// <summary>
		/// First funds entry of the current and the default settings, cached by ApplySettings.
		/// </summary>
		public int funds;
		public int defaultFunds;

		public string aiLevel = "1";

		/// <summary>
		/// Each enable starts from a fresh edit holding the domination objective and no funds, plus
		/// a non-null empty defaults object, so afterwards ApplySettings copies only when isNewMap
		/// is true.
		/// </summary>
		protected void OnEnable()
		{
			currentSettings = new MatchSettingsVO();
			currentSettings.trigger_ids = new List<string>();
			currentSettings.trigger_ids.Add ("objective-domination");
			currentSettings.funds_initial = new List<int>();

			currentDefaults = new MatchSettingsVO();

			weatherPopup.titleLabel.GetComponent<LocalizedLabel> ().SetLabel ("OPTION_NONE");
			fowPopup.titleLabel.GetComponent<LocalizedLabel> ().SetLabel ("OPTION_ON");
			fundsInputField.value = "0";
			objectivePopup.titleLabel.GetComponent<LocalizedLabel> ().SetLabel ("CUSTOM_SELECT_OBJECTIVE");
			objectivePopup.descriptionLabel.GetComponent<LocalizedLabel> ().SetLabel (string.Empty);
			objectiveTexture.gameObject.SetActive (false);

		}

		/// <summary>
		/// All funds entries go into a new list; with includeTriggers false, t.trigger_ids is left
		/// as it was.
		/// </summary>
		public void CopySettings (MatchSettingsVO s, MatchSettingsVO t, bool includeTriggers = true)
		{
			t.funds_initial = new List<int>();
			foreach (int funds in s.funds_initial) {
				t.funds_initial.Add(funds);
			} 
			t.fow = s.fow;
			t.weather = s.weather;
			if (includeTriggers) {
				t.trigger_ids = new List<string> ();
				foreach (string id in s.trigger_ids) {
					t.trigger_ids.Add(id);
				}	
			}
		}
		/// <summary>
		/// Trigger ids are not compared; both funds lists need at least one entry.
		/// </summary>
		public bool AreSettingsSame(MatchSettingsVO s, MatchSettingsVO t)
		{
			if (s.funds_initial[0] != t.funds_initial[0]) {
				return false;
			}
			if (s.fow != t.fow) {
				return false;
			}
			if (s.weather != t.weather) {
				return false;
			}
			return true;
		}
		public void ApplySettings(MatchSettingsVO settings, bool isNewMap)
		{	
			if (currentDefaults == null || isNewMap) {
				currentDefaults = new MatchSettingsVO();
				CopySettings (settings, currentDefaults);
				defaultFunds = settings.funds_initial[0];
				currentSettings = new MatchSettingsVO();
				CopySettings (settings, currentSettings);
				funds = settings.funds_initial[0];
			}
		}
	}
}
