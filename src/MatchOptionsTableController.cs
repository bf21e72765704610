/*
 * Builds a collapsible table of match options (weather, fog of war, objective, starting funds) and
 * keeps a MatchSettingsVO in step with it. The view holds two copies of the settings: the defaults
 * and the copy being edited, both created by ApplySettings. The mediator fills the table one frame
 * after enabling, and OnPopulateDone then marks the cells that match currentSettings. Clicks and
 * text submissions go through SetSectionSelection and SetSectionValue. These update the section
 * header labels and, when asked, write back into currentSettings. Each write ends in
 * SetCustomState, which compares current with defaults, labels the table DEFAULT or CUSTOM and
 * dispatches matchOptionsUpdatedSignal.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

namespace RalveZa
{
	/// <summary>
	/// Scene-side holder of the table, the three cell prefabs, the reset button, the DEFAULT/CUSTOM
	/// label and the two settings objects that the mediator reads and mutates.
	/// </summary>
	public class MatchOptionsTableController : View
	{
		public CollapsibleTableView tableView;

		public GameObject basicPrefab;
		public GameObject descriptionPrefab;
		public GameObject textInputPrefab;

		public InputDetectable resetInputDetectable;
		public UILabel defaultCustomLabel;

		/// <summary>
		/// Baseline captured by ApplySettings; reset copies it back into currentSettings, and
		/// SetCustomState compares against it.
		/// </summary>
		public MatchSettingsVO currentDefaults;
		/// <summary>
		/// The edited copy; the mediator changes it in place and dispatches this same object.
		/// </summary>
		public MatchSettingsVO currentSettings;

		/// <summary>
		/// Makes t a copy of s that shares no lists with it. Only the first funds entry is taken,
		/// trigger ids are copied in order, and objective_ids becomes a new empty list.
		/// s.funds_initial needs at least one entry and s.trigger_ids must not be null.
		/// </summary>
		public void CopySettings (MatchSettingsVO s, MatchSettingsVO t)
		{
			t.funds_initial = new List<int>();
			t.funds_initial.Add (s.funds_initial [0]);
			t.fow = s.fow;
			t.weather = s.weather;
			t.trigger_ids = new List<string> ();
			t.objective_ids = new List<string>();
			foreach (string id in s.trigger_ids) {
				t.trigger_ids.Add(id);
			}	
		}
		/// <summary>
		/// Compares the first funds entry, fow, weather and both id lists position by position, so
		/// the same ids in a different order count as different. For example, defaults [x,
		/// objective-takeover, y] become [x, y, objective-takeover] after picking DOMINATION and
		/// then TAKEOVER, which reads as CUSTOM.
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
			if (s.trigger_ids.Count != t.trigger_ids.Count) {
				return false;
			}
			for (int i = 0; i < s.trigger_ids.Count; ++i) {
				if (s.trigger_ids [i] != t.trigger_ids [i]) {
					return false;
				}
			}
			if (s.objective_ids.Count != t.objective_ids.Count) {
				return false;
			}
			for (int j = 0; j < s.objective_ids.Count; ++j) {
				if (s.objective_ids [j] != t.objective_ids [j]) {
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Both objects are replaced only on first use or for a new map; otherwise edits in
		/// currentSettings survive later calls. Separate copies keep edits from reaching the
		/// defaults.
		/// </summary>
		public void ApplySettings(MatchSettingsVO settings, bool isNewMap)
		{	
			if (currentDefaults == null || isNewMap) {
				currentDefaults = new MatchSettingsVO();
				CopySettings (settings, currentDefaults);
				currentSettings = new MatchSettingsVO();
				CopySettings (settings, currentSettings);
			}
		}
	}


	/// <summary>
	/// One table row. name is the option value, the row id and the label's localization key.
	/// section is the localized header it belongs to, and cellType picks the prefab. description is
	/// not set here; OptionButtonWithPopup reads it.
	/// </summary>
	public class MatchOptionSpecification {
		public string name;
		public string section;
		public OptionCellType cellType;
		public string description;

		public MatchOptionSpecification (string name, string section, OptionCellType cellType = OptionCellType.Basic)
		{
			this.name = name;	
			this.section = section;
			this.cellType = cellType;
		}

	}

	/// <summary>
	/// Fills the view's table and translates between cell selections and MatchSettingsVO fields.
	/// </summary>
	public class MatchOptionsTableControllerMediator : ListenerMediator
	{
		[Inject]
		public MatchOptionsTableController view { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<MapVO> mapData {get; set;}

		[Inject]
		public ICurrentMatchService currentMatchService {get; set;}

		[Inject]
		public MatchOptionsUpdatedSignal matchOptionsUpdatedSignal { get; set; }

		[Inject]
		public UINavigationSignal uiNavigationSignal { get; set; }



		/// <summary>
		/// Set in SortAndPopulate; cells are matched to sections by comparing their spec's section
		/// to these strings, so SortAndPopulate must run before any selection or value is applied.
		/// </summary>
		private string weatherHeader;
		private string fogHeader;
		private string objectiveHeader;
		private string fundsHeader;

		/// <summary>
		/// These are the weather option names and, lowercased, the substrings looked for in a
		/// stored weather id; index 0 is the fallback.
		/// </summary>
		private string[] weatherOptions = new string[] {"NONE", "SNOW", "RAIN", "RANDOM"};
		/// <summary>
		/// Used to find which trigger id is the current objective before it is replaced.
		/// </summary>
		private string[] objectives = new string[] {"objective-takeover","objective-domination","objective-elimination","objective-paint"};
		/// <summary>
		/// Inclusive range that typed starting funds are clamped to.
		/// </summary>
		private int minFunds = 0;
		private int maxFunds = 999999;
		/// <summary>
		/// Each cell built by SetupOptionCell is appended here; the selection and value methods
		/// search it by section and exact type.
		/// </summary>
		private List<OptionCellBasicView> views = new List<OptionCellBasicView>();

		protected override void RegisterListeners ()
		{
			RegisterListener<InputDetectable>(view.resetInputDetectable.inputClickSignal, OnResetSettings);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			StartCoroutine( DelayAndFecth() );

		}

		// Let the view children call OnEnable, then refresh.
		public void OnRefresh()
		{
			// StartCoroutine needs an active GameObject, so a refresh while hidden is skipped; the
			// next OnEnable rebuilds anyway.
			if (gameObject.activeInHierarchy) 
			{
				StartCoroutine( DelayAndFecth() );
			}
		}

			
		/// <summary>
		/// Copies the defaults into the existing current object, then re-marks the cells through
		/// OnPopulateDone, which also relabels and dispatches.
		/// </summary>
		private void OnResetSettings(InputDetectable input)
		{
			view.CopySettings (view.currentDefaults, view.currentSettings);
			OnPopulateDone ();
		}

		/// <summary>
		/// Dispatches currentSettings with true when it equals the defaults under AreSettingsSame,
		/// false otherwise, after relocalizing the label.
		/// </summary>
		private void SetCustomState()
		{
			if (view.AreSettingsSame (view.currentDefaults, view.currentSettings)) {
				view.defaultCustomLabel.GetComponent<TurboLocalize>().key = "DEFAULT";
				view.defaultCustomLabel.GetComponent<TurboLocalize>().OnLocalize();
				matchOptionsUpdatedSignal.Dispatch (view.currentSettings, true);
			} else {
				view.defaultCustomLabel.GetComponent<TurboLocalize>().key = "CUSTOM";
				view.defaultCustomLabel.GetComponent<TurboLocalize>().OnLocalize();
				matchOptionsUpdatedSignal.Dispatch (view.currentSettings, false);
			}
		}
			
		protected IEnumerator DelayAndFecth ()
		{
			yield return null;

			SortAndPopulate ();
		}

		/// <summary>
		/// Builds the four sections in fixed order, all expanded and with nothing preselected. It
		/// then passes them to PopulateTable along with SetupOptionCell, GetCellID and
		/// OnPopulateDone as callbacks.
		/// </summary>
		private void SortAndPopulate()
		{
			var table = new Dictionary<string, List<object> > ();
			var orderedKeys = new List<string>();
			var expanded = new List<string>();

			// Localized header text is at once the dictionary key, the section order entry and the
			// section tag stored in each spec.
			weatherHeader = Localization.Get ("WEATHER");
			table[weatherHeader] = new List<object> ();
			orderedKeys.Add (weatherHeader);
			expanded.Add (weatherHeader);
			foreach (var optionName in weatherOptions) {
				table[weatherHeader].Add(new MatchOptionSpecification(optionName, weatherHeader, OptionCellType.Basic));
			}

			fogHeader = Localization.Get ("FOG OF WAR");
			table[fogHeader] = new List<object> ();
			orderedKeys.Add (fogHeader);
			expanded.Add (fogHeader);
			table[fogHeader].Add(new MatchOptionSpecification("ON", fogHeader, OptionCellType.Basic));
			table[fogHeader].Add(new MatchOptionSpecification("OFF", fogHeader, OptionCellType.Basic));

			objectiveHeader = Localization.Get ("OBJECTIVES");
			table[objectiveHeader] = new List<object> ();
			orderedKeys.Add (objectiveHeader);
			expanded.Add (objectiveHeader);
			// Objective names map to trigger ids in OnPopulateDone and SetSectionSelection;
			// Description cells also show a label keyed name + _DESCR.
			table[objectiveHeader].Add(new MatchOptionSpecification("TAKEOVER", objectiveHeader, OptionCellType.Description));
			table[objectiveHeader].Add(new MatchOptionSpecification("ELIMINATION", objectiveHeader, OptionCellType.Description));
			table[objectiveHeader].Add(new MatchOptionSpecification("DOMINATION", objectiveHeader, OptionCellType.Description));
			table[objectiveHeader].Add(new MatchOptionSpecification("PAINT", objectiveHeader, OptionCellType.Description));
				
			fundsHeader = Localization.Get ("STARTING_FUNDS");
			table[fundsHeader] = new List<object> ();
			orderedKeys.Add (fundsHeader);
			expanded.Add (fundsHeader);
			// The funds row is one text input; its name serves only as label key and row id, and
			// the value shown comes from currentSettings in OnPopulateDone.
			table[fundsHeader].Add(new MatchOptionSpecification("50000", fundsHeader, OptionCellType.TextInput));
		

			SetupCellDelegate setupCellMethod = new SetupCellDelegate (SetupOptionCell);
			GetCellIdDelegate getCellIDMethod = new GetCellIdDelegate (GetCellID);
			PopulateDoneCallback onComplete = new PopulateDoneCallback(OnPopulateDone);
			var lastSelectedObjects = new List<object> ();

			view.tableView.PopulateTable (table, setupCellMethod, orderedKeys, expanded, lastSelectedObjects, 586f, getCellIDMethod, onComplete);
		}
		/// <summary>
		/// Maps a stored weather id to an option name. null gives NONE; otherwise the first option
		/// whose lowercase form occurs in the id wins, so comp_effect_weather_snow gives SNOW and
		/// random gives RANDOM. No match falls back to NONE.
		/// </summary>
		private string GetWeatherFromValue(string input)
		{
			if (input == null) return "NONE";
			foreach (var weatherType in weatherOptions) {
				if (input.Contains(weatherType.ToLower())) return weatherType;
			}
			return weatherOptions[0];
		}
		/// <summary>
		/// Inverse of GetWeatherFromValue: NONE gives null, RANDOM gives random, and SNOW gives
		/// comp_effect_weather_snow, which maps back to SNOW.
		/// </summary>
		private string SetWeatherFromValue(string input)
		{
			if (input == "NONE") return null;
			if (input == "RANDOM") return "random";
			return "comp_effect_weather_" + input.ToLower();
		}

		/// <summary>
		/// Marks cells from currentSettings without writing back, since updateData stays false,
		/// then refreshes the DEFAULT/CUSTOM state, which dispatches.
		/// </summary>
		private void OnPopulateDone ()
		{
			string value = GetWeatherFromValue(view.currentSettings.weather);
			SetSectionSelection (weatherHeader, value);
			SetSectionSelection (fogHeader, view.currentSettings.fow ? "ON" : "OFF");

			// Each objective trigger re-runs the selection and clears the other objective markers,
			// so with several the last one in the list stays marked; other ids are ignored.
			foreach (var trigger_id in view.currentSettings.trigger_ids) {
				if (trigger_id == "objective-takeover" ) {
					SetSectionSelection (objectiveHeader, "TAKEOVER");
				} else if (trigger_id == "objective-elimination") {
					SetSectionSelection (objectiveHeader, "ELIMINATION");
				} else if (trigger_id == "objective-domination") {
					SetSectionSelection (objectiveHeader, "DOMINATION");
				} else if (trigger_id == "objective-paint") {
					SetSectionSelection (objectiveHeader, "PAINT");
				} 

			}

			SetSectionValue (fundsHeader, view.currentSettings.funds_initial[0].ToString());
			SetCustomState ();
		}

		/// <summary>
		/// product must be a MatchOptionSpecification; otherwise spec is null and reading name
		/// throws.
		/// </summary>
		public string GetCellID(object product)
		{
			var spec = product as MatchOptionSpecification;
			return spec.name;
		}

		/// <summary>
		/// Writes value into each text-input cell of section and into its header label. For funds
		/// the text is normalized first: abc gives the default funds, -5 gives 0 and 1234567 gives
		/// 999999, so the int.Parse below always succeeds. With updateData the funds list is
		/// replaced by that one number and the state is refreshed.
		/// </summary>
		private void SetSectionValue(string section, string value, bool updateData = false)
		{
			foreach (var cellView in views) {
				if (cellView.associatedSpec.section == section && cellView.GetType() == typeof(OptionCellTextInputView)) {
					var textInput = cellView as OptionCellTextInputView;

					if (section == fundsHeader) {
						int n = -1;
						if (!Int32.TryParse (value, out n)) {
							value = view.currentDefaults.funds_initial[0].ToString();
						} else if (n < minFunds) {
							value = minFunds.ToString();
						} else if (n > maxFunds) {
							value = maxFunds.ToString();
						} 
					}
					textInput.inputField.value = value;

					var parentSectionView = cellView.gameObject.GetComponentInParent<CollapsibleSectionView> ();
					parentSectionView.title.GetComponent<TurboLocalize> ().key = section;
					parentSectionView.title.GetComponent<TurboLocalize> ().OnLocalize ();
					parentSectionView.valueLabel.GetComponent<TurboLocalize> ().key = value;
					parentSectionView.valueLabel.GetComponent<TurboLocalize> ().OnLocalize ();

					if (updateData) {
						if (textInput.associatedSpec.section == fundsHeader) {
							view.currentSettings.funds_initial.Clear ();
							view.currentSettings.funds_initial.Add(int.Parse (value));

						}	
						SetCustomState ();
					}

				}
			}
		}

		/// <summary>
		/// Marks the cell of section whose name equals selection and clears the marker on the
		/// others, skipping text inputs; a selection matching no cell only clears markers. With
		/// updateData the choice is written into currentSettings and the state is refreshed.
		/// </summary>
		private void SetSectionSelection(string section, string selection, bool updateData = false)
		{

			foreach (var cellView in views) {
				if (cellView.GetType () == typeof(OptionCellTextInputView)) {
					continue;
				}
				if (cellView.associatedSpec.section != section) {
					continue;
				}



				if (cellView.associatedSpec.name == selection) {
					cellView.SetSelected (true);
					var parentSectionView = cellView.gameObject.GetComponentInParent<CollapsibleSectionView>();
					parentSectionView.title.GetComponent<TurboLocalize>().key = section;
					parentSectionView.title.GetComponent<TurboLocalize>().OnLocalize();
					parentSectionView.valueLabel.GetComponent<TurboLocalize>().key = selection;
					parentSectionView.valueLabel.GetComponent<TurboLocalize>().OnLocalize();

					if (updateData) {
						if (section == weatherHeader) {
							view.currentSettings.weather = SetWeatherFromValue(selection);
						}
						if (section == fogHeader) {
							view.currentSettings.fow = (selection == "ON") ? true : false;
						}
						if (section == objectiveHeader) {
							// The last known objective id in the list is found and its first
							// occurrence removed before the new one is appended, so a list holding
							// one objective keeps exactly one.
							string existingObjectiveID = null;
							foreach (var triggerString in view.currentSettings.trigger_ids) {
								if (objectives.Contains(triggerString))
									existingObjectiveID = triggerString;	
							}
							if (existingObjectiveID != null) {
								view.currentSettings.trigger_ids.Remove (existingObjectiveID);
							}
							if (selection == "TAKEOVER") {
								view.currentSettings.trigger_ids.Add ("objective-takeover");
							} else if (selection == "ELIMINATION") {
								view.currentSettings.trigger_ids.Add ("objective-elimination");
							} else if (selection == "DOMINATION") {
								view.currentSettings.trigger_ids.Add ("objective-domination");
							} else if (selection == "PAINT") {
								view.currentSettings.trigger_ids.Add ("objective-paint");
							} 
						}
						SetCustomState ();
					}
				} else {
					cellView.SetSelected (false);
				}
			}

		}

		/// <summary>
		/// The clicked GameObject's OptionCellBasicView, or subclass, supplies section and name,
		/// and the choice is written back.
		/// </summary>
		private void OnOptionClicked (InputDetectable input)
		{
			var cellView = input.gameObject.GetComponent<OptionCellBasicView>();
			var spec = cellView.associatedSpec;
			SetSectionSelection (spec.section, spec.name, true);

		}

		/// <summary>
		/// Submit on any text input re-applies every text-input cell with write-back, so each value
		/// is clamped, stored and shown.
		/// </summary>
		private void OnTextInput ()
		{
			foreach (var view in views) {
				if (view.GetType () == typeof(OptionCellTextInputView)) {
					var textInput = view as OptionCellTextInputView;
					SetSectionValue (view.associatedSpec.section, textInput.inputField.value, true);
				}
			}
		}

		/// <summary>
		/// Runs per row: instantiates the prefab for the cell type, parents it under cell at unit
		/// scale and zero position, attaches the spec and sets its label. It also sizes the
		/// enclosing UIGrid row to the widget height and registers the click listener. Each prefab
		/// must carry an OptionCellBasicView or subclass, since all three are read through that
		/// type.
		/// </summary>
		public void SetupOptionCell (object product, GameObject cell)
		{

			var spec = product as MatchOptionSpecification;
			GameObject newChild = null;
			if (spec.cellType == OptionCellType.Basic) {
				newChild = Instantiate(view.basicPrefab as UnityEngine.Object) as GameObject;
			} 
			if (spec.cellType == OptionCellType.Description) {
				newChild = Instantiate(view.descriptionPrefab as UnityEngine.Object) as GameObject;
				var descView = newChild.GetComponent<OptionCellDescriptionView>();
				descView.descriptionLabel.GetComponent<LocalizedLabel>().SetLabel(spec.name + "_DESCR");
			}
			if (spec.cellType == OptionCellType.TextInput) {
				newChild = Instantiate(view.textInputPrefab as UnityEngine.Object) as GameObject;
				var textInputView = newChild.GetComponent<OptionCellTextInputView>();
				// Only text inputs report submissions, which reach OnTextInput.
				EventDelegate.Add(textInputView.inputField.onSubmit, OnTextInput);
			}
			
			newChild.transform.parent = cell.transform;
			newChild.transform.localScale = Vector3.one;
			newChild.transform.localPosition = Vector3.zero;

			var optionView = newChild.GetComponent<OptionCellBasicView>();
			optionView.associatedSpec = spec;
			var locLabel = optionView.optionsLabel.gameObject.GetComponent<LocalizedLabel>();
			locLabel.SetLabel(spec.name);

			var grid = cell.GetComponentInParent<UIGrid>();
			grid.cellHeight = newChild.GetComponent<UIWidget>().height;
			grid.Reposition ();	

			optionView.inputDetectable.inputClickSignal.AddListener(OnOptionClicked);
			views.Add (optionView);

		}
	}

}
