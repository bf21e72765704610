/*
 * Fills the unit-skin directory list and decides whether the separate directory button is
 * re-enabled when this menu hides. Once config is ready, it injects the data source, gives it the
 * sorted skin ids minus the filtered ones, starts the view's display, and disables the directory
 * button. A click on a skin cell sends ShowSkinMoreInfoSignal and clears a flag, so a hide caused
 * by that click leaves the button disabled. Any other hide dispatches true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class UnitDirectoryMenuMediator : ListenerMediator
    {
        [Inject]
        public UnitDirectoryMenuView view { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public IUnitInventoryService unitInventory { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [Inject]
        public ShowSkinMoreInfoSignal showSkinMoreInfoSignal { get; set; }

        [Inject]
        public UnitDirectoryButtonEnabledSignal unitDirectoryButtonEnabledSignal { get; set; }

		/// <summary>
		/// Set to true on each present and set to false only by a skin click, until the next
		/// present.
		/// </summary>
		private bool reenableUnitDirectoryButton = true;
        
        protected override void OnConfigReady()
        {
            base.OnConfigReady();
            // The data source gets its dependencies here, before SetData and before view.Init,
            // which calls ConfigureList on it.
            injectionBinder.injector.Inject(this.view.dataSource);
			// Skin ids containing "dravavik" are left out of the directory.
			List<string> validSkinIds = unitInventory.sortedSkinIds.Where(str => !str.Contains("dravavik")).ToList();
            this.view.dataSource.SetData(validSkinIds);
            view.Init();
			// Assigned after view.Init is safe: Init's coroutine yields one frame before
			// ConfigureList, so this runs before any cells are built.
			view.dataSource.OnCellClickedOutputData = OnSkinButtonClicked;
			unitDirectoryButtonEnabledSignal.Dispatch(false);
        }
        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            this.RegisterListener(view.presentableView.onPresenting, OnPresenting);
            this.RegisterListener(view.presentableView.onHiding, OnHiding);
        }

        void OnPresenting()
        {
            reenableUnitDirectoryButton = true;
        }

		void OnSkinButtonClicked(UnitSkinCellView cell, UnitSkinCellInfo info)
        {
            reenableUnitDirectoryButton = false;
            showSkinMoreInfoSignal.Dispatch(cell, info);
        }
			
        void OnHiding()
        {
            if (reenableUnitDirectoryButton)
            {
                unitDirectoryButtonEnabledSignal.Dispatch(true);
            }
        }
    }
}
