/*
 * Holds one progress bar reference on a Strange IoC view.
 */
using strange.extensions.mediation.impl;
using RalveZa;

namespace RalveZa
{
    public class LootIndicatorContainerView : View
    {
        public UIProgressBar healthIndicator;
    }

}
