/*
 * Holds inspector references to the match's bloom and depth-of-field, colour correction and
 * vignette post effects.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
namespace RalveZa
{
	public class MatchPostFxView : View 
	{
		public PostEffectBloomDOF bloomDofEffect;
		
		public AmplifyColorEffect colorCorrectionEffect;
		
		public PostEffectVignette vignetteEffect;

		void OnEnable() {
			
		}
		
		void OnDisable() {
			
		
		}
	}

}
