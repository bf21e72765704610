/*
 * Opens the shop at its currency section on a click, and enables or disables the button in
 * response to ShopPlusButtonEnabledSignal.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using RalveZa;

namespace RalveZa {
    public class ShopButtonMediator : ListenerMediator {

        [Inject]
        public ShopButtonView view { get; set; }

        [Inject]
        public ShopPlusButtonEnabledSignal shopPlusButtonEnabledSignal { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        protected override void RegisterListeners() {
            base.RegisterListeners();

            RegisterListener(view.shopButtonInput.inputClickSignal, OnShopButtonClicked);
            RegisterListener(shopPlusButtonEnabledSignal, OnShopPlusButtonEnabled);
        }

        private void OnShopButtonClicked(InputDetectable input) {
            // The shop is pushed as a modal view, and the returned ShopMenuView is switched
            // straight to the currency section.
            ShopMenuView viewAsination = navigationService.PushModalView<ShopMenuView>(ViewId.SHOP);
            viewAsination.GoToCurrency();
        }

        /// <summary>
        /// A request to enable is ignored while SHOP is on the navigation stack, whereas a request
        /// to disable always applies. For example, true with the shop open leaves the button as it
        /// is.
        /// </summary>
        void OnShopPlusButtonEnabled(bool enabled) {
            if (enabled && !navigationService.IsViewOnStack( ViewId.SHOP )) {
                view.shopButton.SetButtonEnabled(true);
            }
            if (!enabled) {
                view.shopButton.SetButtonEnabled(false);
            }
        }
    }
}
