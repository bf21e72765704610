/*
 * Mediates the upgrades menu. On its first presentation it sets stat maxima in every unit
 * container, seeds the corp bar from the HQ's XP progress, gives the four building tabs their
 * owned buildings and textures, and selects the barracks tab; later presentations show the current
 * tab again. Tab clicks go through ActiveTabChanged, which plays the click sound, records the tab
 * and turns the building's DEPLOY component into owned unit models for the view to show. Skin
 * button clicks are passed on as a show-more-info signal. The shared state is the current and
 * previous tab plus a first-presentation flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class UnitUpgradesMenuMediator : ListenerMediator
    {

        [Inject] public UnitUpgradesMenuView view { get; set; }
        [Inject] public IEntityUpgradeService entityUpgradeService { get; set; }
        [Inject] public IUnitInventoryService unitInventoryService { get; set; }
        [Inject] public IXPService xpService { get; set; }
        
        [Inject] public INavigationService navigationService { get; set; }

        [Inject] public UnitSkinButtonClickedSignal unitSkinButtonClickedSignal { get; set; }
        [Inject] public ShowSkinMoreInfoSignal showSkinMoreInfoSignal { get; set; }

        [Inject] public IAudioService audioService { get; set; }


        UnitTabButtonView currentActiveTab;
        UnitTabButtonView prevActiveTab;

        /// <summary>
        /// Makes the seeding below run once for this mediator; each later presentation only
        /// refreshes the active tab.
        /// </summary>
        bool firstTimePresent = true;


        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            //Register listeners to the signals that are to be handled by this mediator//
            RegisterListener(view.presentableView.onPresenting, OnPresenting);
            RegisterListener<InputDetectable>(view.barracksTabButton.inputDetectable.inputClickSignal, OnBarracksTabSelected);
            RegisterListener<InputDetectable>(view.factoryTabButton.inputDetectable.inputClickSignal, OnFactoryTabSelected);
            RegisterListener<InputDetectable>(view.airportTabButton.inputDetectable.inputClickSignal, OnAirportTabSelected);
            RegisterListener<InputDetectable>(view.seaportTabButton.inputDetectable.inputClickSignal, OnSeaportTabSelected);
            RegisterListener<UnitSkinCellView, UnitSkinCellInfo>(unitSkinButtonClickedSignal, OnSkinButtonClicked);
        }
       

        void OnPresenting()
        {
            if (firstTimePresent)
            {
                //Set the max stats for selectors//
                foreach (var _container in view.unitUpgradesViewContainers)
                {
                    // Reading unitUpgradesViewContainers here also creates the containers on first
                    // access, so they exist before any tab fills them.
                    StatSetterViewUtil.SetMaxValues(unitInventoryService.unitMaxStatsGlobal, _container.unitUpgradeStatsContainer);
                }

                //Initial Seeding//

                Dictionary<string, ComponentedUnitModel> ownedBuildings = unitInventoryService.ownedBuildings;


                //Crate//
                var hqBuilding = ownedBuildings["HQ"];

                // Out values are the XP collected and required relative to the HQ's current level,
                // which the bar shows as filled and total pips.
                int xpCollectedRelative; int xpRequiredRelative;
                entityUpgradeService.GetBuildingXPProgress(hqBuilding.vo, out xpCollectedRelative, out xpRequiredRelative);
                view.corpBarView.Init(hqBuilding, xpCollectedRelative, xpRequiredRelative);


                //Barracks//
                view.barracksTabButton.SetUnit(ownedBuildings["BARRACKS"]);
                // The texture key is the building class in lower case, for example "barracks".
                string slugBarracks = "BARRACKS".ToLowerInvariant();
                view.barracksTabButton.SetTextureFromBundle(slugBarracks);

                //Factory//
                view.factoryTabButton.SetUnit(ownedBuildings["FACTORY"]);
                string slugFactory = "FACTORY".ToLowerInvariant();  
                view.factoryTabButton.SetTextureFromBundle(slugFactory);

                //Air Port//
                view.airportTabButton.SetUnit(ownedBuildings["AIRPORT"]);
                string slugAir = "AIRPORT".ToLowerInvariant();
                view.airportTabButton.SetTextureFromBundle(slugAir);

                //Sea Port//
                view.seaportTabButton.SetUnit(ownedBuildings["SEAPORT"]);
                string slugSea = "SEAPORT".ToLowerInvariant();
                view.seaportTabButton.SetTextureFromBundle(slugSea);

                // Force makes the first selection also run with its click sound; prevActiveTab is
                // still null here.
                ActiveTabChanged(view.barracksTabButton, true);

                firstTimePresent = false;
            }
            else
            {
                // Without force this would return early, because currentActiveTab equals
                // prevActiveTab; forcing it reloads the tab's units on each presentation.
                ActiveTabChanged(currentActiveTab, true);
            }
        }

        void OnBarracksTabSelected(InputDetectable input)
        {
            ActiveTabChanged(view.barracksTabButton);
        }

        void OnFactoryTabSelected(InputDetectable input)
        {
            ActiveTabChanged(view.factoryTabButton);
        }

        void OnAirportTabSelected(InputDetectable input)
        {
            ActiveTabChanged(view.airportTabButton);
        }

        void OnSeaportTabSelected(InputDetectable input)
        {
            ActiveTabChanged(view.seaportTabButton);
        }

        void ActiveTabChanged(UnitTabButtonView tab, bool force = false)
        {
            // A click on the tab that is already active does nothing and plays no sound.
            if (!force && tab == prevActiveTab) return;                                         //Make sure we're actually switching tabs //
            // The click sound also plays on forced refreshes from OnPresenting.
            audioService.PlayDefaultButtonClickSound();
            currentActiveTab = tab;
            prevActiveTab = tab;

            //Get the units related to this particular building//
            var componentDeploy = (DeployComponentModel) currentActiveTab.associatedUnit.GetComponents().Find(c => c.type == ComponentType.DEPLOY.id);

            var ownedUnits = unitInventoryService.ownedUnits;
            // Each class id in the deploy list has to be a key of ownedUnits, or the indexer
            // throws; the array keeps the deploy-list order, which becomes the order of the
            // containers in the view.
            ComponentedUnitModel[] currentBuildingUnits = componentDeploy.buildUnitClassIds.Select(c => ownedUnits[c]).ToArray();

            view.UpdateUnits(currentBuildingUnits, unitInventoryService.skinDataLookup);
        }

        void OnSkinButtonClicked(UnitSkinCellView cell, UnitSkinCellInfo info)
        {
            // The cell and its info are passed on unchanged.
            showSkinMoreInfoSignal.Dispatch(cell, info);
        }

        
    }
}
