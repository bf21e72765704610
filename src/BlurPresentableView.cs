/*
 * Presents a screen-covering view over a blurred backdrop. The backdrop comes from the garage
 * scene's blur layer or, when that option is off, from a layer requested from IScreenBlurService.
 * The blur texture is parented under the main view while presenting and fades alongside the base
 * background tween. After presentation a coroutine disables the match camera and map lighting
 * after 0.1 s; hiding re-enables them, restores the parent and releases any custom layer once the
 * hide finishes.
 */
using UnityEngine;
using RalveZa;
using System.Collections;
using System.Collections.Generic;
using System;

namespace RalveZa
{
	/*
	 * 
	 * BlurPresentableView
	 * 
	 * Use for views that should block input to the entire screen and blur the background.
	 * By default the garage scene's blur texture is used as the background.
	 * Otherwise a blur of what is currently rendering on screen when the view is presented is used.
	 * 
	 * If the blur should be based on a different camera, fill out the Blur Source Cameras list.
	 * 
	 */

	public class BlurPresentableView : DefaultPresentableView
	{
	    public UITexture blurTexture;
		public bool blurBgIsSorted = false;

        [Inject]
        public IScreenBlurService screenBlurService { get; set; }

		[Header("Custom Screen Blur Only")]
		public List<Camera> blurSourceCameras;
		private IScreenBlurLayer customBlurLayer;

		private Transform prevBlurTextureParent;

		Color destColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);

		/// <summary>
		/// Set by the re-enable path so a pending disable that wakes after its 0.1 s wait does
		/// nothing if the view was already hidden.
		/// </summary>
		private bool wasCameraReenabled = false;

		public bool useGarageBlurTextureAsBackground = true;
		protected bool garageWasVisible;



		protected override void Awake()
		{
			base.Awake();
			blurTexture.color = new Color(1, 1, 1, 0.0f);
			prevBlurTextureParent = blurTexture.transform.parent;
		}
		
		override protected System.Collections.IEnumerator InternalPresentViewCoroutine(bool animate, Action onComplete)
		{
			// Stays false when the garage blur is not used, which makes PresentingAnimation fade
			// in from transparent.
			garageWasVisible = false;

			var mainView = UINavigationController.ViewByViewId(ViewId.MAINVIEW);
			blurTexture.SetAnchor(mainView.view.gameObject);
			blurTexture.transform.parent = mainView.view.gameObject.transform;
			if(useGarageBlurTextureAsBackground)
			{
				var garageScene = UIScenePrefabRefs.instance.garageSceneView;
				garageWasVisible = garageScene.isVisible;
				// When the garage has no blur layer, the texture keeps whatever it last held.
				if(garageScene.blurLayer != null)
				{
					blurTexture.mainTexture = garageScene.blurLayer.resultTexture;
				}
			}
			else
			{
				// An empty camera list blurs what is currently visible; otherwise only the listed
				// cameras are blurred.
				if(blurSourceCameras.Count == 0)
				{
					customBlurLayer = screenBlurService.BlurCurrentlyVisible();
				}
				else
				{
					customBlurLayer = screenBlurService.BlurFromCameras(blurSourceCameras.ToArray());
				}
				blurTexture.mainTexture = customBlurLayer.resultTexture;
			}

			yield return StartCoroutine(base.InternalPresentViewCoroutine(animate, onComplete));
			StartCoroutine(DisableMatchMainCameraIfPossible());
			// The parent swap lasts only for the presenting animation; afterwards the texture
			// returns to the parent captured in Awake.
			blurTexture.transform.parent = prevBlurTextureParent;
			if(blurBgIsSorted)
			{
				blurTexture.ParentHasChanged();
			}
		}

	    protected override GoTween PresentingAnimation()
	    {
		    GoTween backgroundTween = base.PresentingAnimation();

			blurTexture.color = Color.white;
			// A visible garage leaves the texture starting white so it tints toward the grey
			// target; otherwise it starts at the target colour with alpha 0 and fades in.
			if(!garageWasVisible)
			{
				blurTexture.color = destColor;
				blurTexture.alpha = 0;
			}
		    // Uses the base tween's duration and easing so blur and background move together; the
		    // base tween is what gets returned.
		    GoTween tween = new GoTween(blurTexture, backgroundTween.duration, 
		                                new GoTweenConfig().colorProp("color", destColor)){ easeType = backgroundTween.easeType};
		    Go.addTween(tween);
	        
	        return backgroundTween;
	    }

		override protected IEnumerator InternalHideViewCoroutine(bool animate, Action onComplete)
		{
			blurTexture.transform.parent = prevBlurTextureParent;
			if(blurBgIsSorted)
			{
				blurTexture.ParentHasChanged();
			}
			EnableMatchMainCameraIfItWasDisabled();
			yield return StartCoroutine(base.InternalHideViewCoroutine(animate, () =>
			                                                           {
			                                                           		// Runs in the hide completion callback, so the
			                                                           		// texture stays visible during the fade-out and is
			                                                           		// cleared only afterwards, before the caller's
			                                                           		// onComplete.
			                                                           		blurTexture.mainTexture = null;
			                                                           		if(customBlurLayer != null)
			                                                           		{
			                                                           			screenBlurService.ReleaseLayer(customBlurLayer);
			                                                           		}
			                                                           		if(onComplete != null)
			                                                           		{
			                                                           			onComplete();
			                                                           		}
			                                                           }));
		}

	    protected override GoTween HidingAnimation()
	    {
		    GoTween backgroundTween = base.HidingAnimation();
		    
		       GoTween tween = new GoTween(blurTexture, backgroundTween.duration, 
		                      new GoTweenConfig().floatProp("alpha", 0.0f)){ easeType = backgroundTween.easeType};
		    Go.addTween(tween);
	        
	        return backgroundTween;
	    }

		IEnumerator DisableMatchMainCameraIfPossible()
		{
			wasCameraReenabled = false;
			var matchSceneCameraGO = GameObject.FindGameObjectWithTag("MatchCamera");
			if(matchSceneCameraGO == null) yield break;
			// The camera is stored before the wait, so a hide during the wait can still find and
			// re-enable it.
			matchSceneCamera = matchSceneCameraGO.camera;
			yield return new WaitForSeconds(0.1f);
			if(wasCameraReenabled) yield break;
			try{
				matchSceneCamera.enabled = false;
				MatchSceneView matchSceneView = (GameScene.MATCH.contextView as MatchSceneRoot).matchSceneView;
				if(matchSceneView.mapPrefabInstance != null)
				{
					matchSceneView.mapLighting.gameObject.SetActive(false);
				}
			}
			catch(Exception){}
		}

		private Camera matchSceneCamera;
		void EnableMatchMainCameraIfItWasDisabled()
		{
			// Does nothing when no camera was found; otherwise it also reapplies the map's visual
			// settings.
			if(matchSceneCamera != null)
			{
				matchSceneCamera.enabled = true;
				MatchSceneView matchSceneView = (GameScene.MATCH.contextView as MatchSceneRoot).matchSceneView;
				matchSceneView.mapLighting.gameObject.SetActive(true);
				matchSceneView.mapPrefabVisualSettings.Apply();
				wasCameraReenabled = true;
			}
		}
	}
}
