/*
 * Holds the shop button and its input detectable for ShopButtonMediator.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;

namespace RalveZa {
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(InputDetectable))]
    public class ShopButtonView : View {

        public HexagonButtonView shopButton;
        public InputDetectable shopButtonInput;

    }
}
