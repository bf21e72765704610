/*
 * Drives a match options panel with weather, fog-of-war and objective popups, a funds field and a
 * reset button. One frame after enabling, it fills the popups, hooks up the funds field and dims
 * the reset button. When the options-updated signal delivers a map's settings, it stores them as
 * both defaults and current settings, marks the map as set and shows them. Option clicks and funds
 * edits change the current settings in place, and the reset button is enabled only while they
 * differ from the defaults.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa {

    public class MatchOptionsMediator : ListenerMediator
    {
        [Inject] public MatchOptionsView view { get; set; }

        [Inject] public ITriggerDataProvider triggerDataProvider { get; set; }

        [Inject] public MatchOptionsUpdatedSignal matchOptionsUpdatedSignal { get; set; }

        [Inject] public MatchObjectiveUpdatedSignal matchObjectiveUpdatedSignal { get; set; }

        /// <summary>
        /// Stays false until OnMapSettingsSet runs; while it is false the reset button stays
        /// disabled.
        /// </summary>
        public bool isMapSet = false;

        /// <summary>
        /// Display names of the weather choices; entry 0 is the fallback, and the lowercase names
        /// are matched against stored weather values.
        /// </summary>
        private string[] weatherOptions = new string[]{"NONE", "SNOW", "RAIN", "RANDOM" };
        private string weatherHeader     = "WEATHER";
        private string fowHeader         = "FOW";
        private string objectiveHeader   = "OBJECTIVE";

        protected override void RegisterListeners()
        {
            RegisterListener<InputDetectable>(view.resetInputDetectable.inputClickSignal, OnResetSettings);
            RegisterListener<MatchSettingsVO,bool>(matchOptionsUpdatedSignal, OnMapSettingsSet);

        }

        /// <summary>
        /// isMapSet is cleared on every enable, so the reset button stays disabled until new map
        /// settings arrive, even if earlier settings remain in the view.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(DelayAndPopulate());
            isMapSet = false;
        }

        /// <summary>
        /// Waits one frame before touching the view, then registers the funds submit handler, fills
        /// the popups and updates the reset button.
        /// </summary>
        protected System.Collections.IEnumerator DelayAndPopulate(){
            yield return null; //wait one frame
            EventDelegate.Add(view.fundsInputField.onSubmit, OnFundsTextInput);
            PopulateOptionsItems();
            SetCustomState();
        }

        /// <summary>
        /// Cell setup callback for all three popups: it binds the spec to the cell, localizes its
        /// name and routes clicks to OnOptionClicked. Description cells also get their description
        /// text. The product must be a MatchOptionSpecification.
        /// </summary>
        public void SetupOptionCell(object product, GameObject cell)
        {
            var spec = product as MatchOptionSpecification;

            var cellView = cell.GetComponent<OptionCellBasicView>();
            cellView.associatedSpec = spec;

            var label = cellView.optionsLabel.gameObject.GetComponent<LocalizedLabel>();
            label.SetLabel(spec.name);
            cellView.inputDetectable.inputClickSignal.AddListener(OnOptionClicked);

            if (spec.cellType == OptionCellType.Description)
            {
                //setup the specific description cells. not all cells are description type
                var descCellview = cell.GetComponent<OptionCellDescriptionView>();
                var descLabel = descCellview.descriptionLabel.gameObject.GetComponent<LocalizedLabel>();
                descLabel.SetLabel(spec.description);
            }
        }

        private void PopulateOptionsItems()
        {

            //weather
            view.weatherPopup.setupCellDelegate = SetupOptionCell;
            var weatherList = new List<object>();
            foreach (string wo in weatherOptions)
            {
                // Each spec carries its section header, which SetSectionSelection uses to decide
                // which setting a click changes.
                weatherList.Add(new MatchOptionSpecification(wo, weatherHeader));
            }
            view.weatherPopup.PopulateOptions(weatherList);
            view.weatherPopup.optionsGo.SetActive(false);

            //fow
            view.fowPopup.setupCellDelegate = SetupOptionCell;
            var fowList = new List<object>();
            fowList.Add(new MatchOptionSpecification("ON", fowHeader));
            fowList.Add(new MatchOptionSpecification("OFF", fowHeader));
            view.fowPopup.PopulateOptions(fowList);

            //objective
            view.objectivePopup.setupCellDelegate = SetupOptionCell;
            var objectiveList = new List<object>();
            // Objective options are the provider's objective collections, listed by name with
            // their descriptions.
            foreach (var collection in triggerDataProvider.GetData())
            {
                if (collection.type == TriggerType.OBJECTIVE.typeId)
                {
                    var spec = new MatchOptionSpecification(collection.name, objectiveHeader, OptionCellType.Description);
                    spec.description = collection.description;
                    objectiveList.Add(spec);
                }


            }
            view.objectivePopup.PopulateOptions(objectiveList);

        }

        /// <summary>
        /// Hands the defaults and current settings to view.CopySettings and resets funds to the
        /// default. It then reapplies the settings to the labels and the reset button.
        /// </summary>
        void OnResetSettings(InputDetectable input)
        {
            view.CopySettings(view.currentDefaults, view.currentSettings);
            view.funds = view.defaultFunds;
            ApplyCurrentSettings();
        }

        /// <summary>
        /// Text that does not parse leaves funds unchanged, e.g. "12a" keeps the old value while
        /// "500" sets 500. The reset state is rechecked either way.
        /// </summary>
        void OnFundsTextInput() {
            string text = view.fundsInputField.value;
            int funds;
            if (int.TryParse(text, out funds)) {
                view.funds = funds;
            }
            SetCustomState();
        }

        /// <summary>
        /// Maps a stored value to a display name by searching it for each lowercase name in array
        /// order. "comp_effect_weather_snow" gives SNOW and "random" gives RANDOM; null or no match
        /// gives NONE.
        /// </summary>
        private string GetWeatherFromValue(string input) {
            if(input == null) {
                return weatherOptions[0];
            }
            foreach(var wo in weatherOptions) {
                if(input.Contains(wo.ToLower())) {
                    return wo;
                }
            }
            return weatherOptions[0];
        }

        /// <summary>
        /// Inverse of GetWeatherFromValue: NONE is stored as null and RANDOM as "random", and other
        /// names get a prefix, e.g. SNOW becomes "comp_effect_weather_snow".
        /// </summary>
        private string SetWeatherFromValue(string input){
            if(input == "NONE") {
                return null;
            }
            else if(input == "RANDOM") {
                return "random";
            }

            return "comp_effect_weather_" + input.ToLower();
        }

        private void OnSetMapDefaults(MatchSettingsVO settings, bool isNewMap) {
            
        }

        /// <summary>
        /// Shows the current settings in the popup titles: the weather name, then the name and
        /// description of each objective id present, then the funds text and the reset state.
        /// </summary>
        private void ApplyCurrentSettings() {
            var weather     = GetWeatherFromValue(view.currentSettings.weather);
            var weatherLabel= view.weatherPopup.titleLabel.GetComponent<LocalizedLabel>();
            weatherLabel.SetLabel(weather);

            // Objective ids are matched against collection ids here, as SetObjective stores
            // collection ids.
            foreach (var id in view.currentSettings.trigger_ids) {
                foreach (var collection in triggerDataProvider.GetData()) {
                    if (collection.type == TriggerType.OBJECTIVE.typeId) {
                        if (collection.id == id) {
                            var nameLabel = view.objectivePopup.titleLabel.GetComponent<LocalizedLabel>();
                            var descLabel = view.objectivePopup.descriptionLabel.GetComponent<LocalizedLabel>();
                            nameLabel.SetLabel(collection.name);
                            descLabel.SetLabel(collection.description);
                        }
                    }
                }
            }

            view.fundsInputField.value = view.funds.ToString();
            SetCustomState();
        }

        /// <summary>
        /// Reads the section and option name from the spec that SetupOptionCell attached to the
        /// clicked cell.
        /// </summary>
        void OnOptionClicked(InputDetectable input) {
            var optionCellView      = input.gameObject.GetComponent<OptionCellBasicView>();
            var specification       = optionCellView.associatedSpec;
            SetSectionSelection(specification.section, specification.name, true);
        }

        /// <summary>
        /// Acts only when updateData is true. Objectives are matched by display name. The
        /// objective-updated signal fires with an empty string after any objective click, even when
        /// no name matched.
        /// </summary>
        void SetSectionSelection(string section, string selection, bool updateData = false) {
            if (updateData) {
                if (section == weatherHeader) {
                    view.currentSettings.weather = SetWeatherFromValue(selection);
                }
                if (section == fowHeader) {
                    view.currentSettings.fow = selection == "ON";
                }
                if (section == objectiveHeader) {
                    foreach(var collection in triggerDataProvider.GetData()){
                        if(collection.type == TriggerType.OBJECTIVE.typeId) {
                            if(collection.name == selection) {
                                SetObjective(collection.id);
                            }
                        }
                    }
                    matchObjectiveUpdatedSignal.Dispatch(string.Empty);
                }
                SetCustomState();
            }
        }

        void SetCustomState()
        {
            // Before map settings arrive, the button is dimmed and its collider disabled.
            if(isMapSet == false) {
                view.resetInputDetectable.GetComponent<UISprite>().alpha = 0.5f;
                view.resetInputDetectable.GetComponent<BoxCollider>().enabled = false;
                return;
            }
            // Reset is offered only when the settings or the funds differ from the defaults.
            if(view.AreSettingsSame(view.currentDefaults, view.currentSettings) && view.funds == view.defaultFunds) {
                view.resetInputDetectable.GetComponent<UISprite>().alpha = 0.5f;
                view.resetInputDetectable.GetComponent<BoxCollider>().enabled = false;
            }
            else {
                view.resetInputDetectable.GetComponent<UISprite>().alpha = 1.0f;
                view.resetInputDetectable.GetComponent<BoxCollider>().enabled = true;
            }
        }

        /// <summary>
        /// Returns the first trigger id in the current settings that belongs to an objective
        /// collection, or an empty string when none does.
        /// </summary>
        string GetObjectiveFromSettings(MatchSettingsVO settings) {
            var triggerIds = new List<string>();
            foreach (var collection in triggerDataProvider.GetData()) {
                if (collection.type == TriggerType.OBJECTIVE.typeId) {
                    triggerIds.Add(collection.id);
                }
            }

            foreach (var id in view.currentSettings.trigger_ids) {
                if (triggerIds.Contains(id)) {
                    return id;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Removes the first objective id found in trigger_ids, then adds the new id only if it
        /// names an objective collection, and shows the objective texture.
        /// </summary>
        void SetObjective(string objective) {
            var oldObjective = GetObjectiveFromSettings(view.currentSettings);
            if (oldObjective != null) {
                view.currentSettings.trigger_ids.Remove(oldObjective);
            }

            foreach (var collection in triggerDataProvider.GetData()) {
                if (collection.type == TriggerType.OBJECTIVE.typeId) {
                    if (collection.id == objective) {
                        view.currentSettings.trigger_ids.Add(collection.id);
                    }
                }
            }
            view.objectiveTexture.gameObject.SetActive(true);
        }

        /// <summary>
        /// Stores the incoming settings as both the defaults and the current values, marks the map
        /// as set, then shows them; funds are not changed here.
        /// </summary>
        void OnMapSettingsSet(MatchSettingsVO settings, bool newMap) {
            
            view.currentDefaults = new MatchSettingsModel(settings).ToVO();
            view.currentSettings = new MatchSettingsModel(settings).ToVO();
            isMapSet = true;

            ApplyCurrentSettings();
        }
    }
}
