/*
 * Exposes the intro scene's animation detector so that the end of the animation can be observed.
 */
using strange.extensions.mediation.impl;
using UnityEngine;


namespace RalveZa
{
    public class FtueIntroSceneView : View
    {		
        public AnimationDetectable animationDetectable;
    }
}
