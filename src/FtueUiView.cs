/*
 * Holds the background texture and text label of one tutorial overlay.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class FtueUiView : View
    {
        public UITexture backgroundTexture;
        public LocalizedLabel label;
    }
}
