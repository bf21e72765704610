using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The view that triggers the performance and processes input for the capsule animation in the gacha scene
	/// </summary>
	public class GachaRevealView : View
	{
		[Inject]
		public INavigationService navigationService { get; set; }
		[Inject]
		public IAudioService soundService { get; set; }
		[Inject]
		public HandleGachaRewardsSignal handleGachaRewardsSignal { get; set; }

		public LocalizedLabel pullLabel;

		[Range(0, 1)]
		[Tooltip("Amount in screen space percentage you need to pull to open the gacha")]
		public float pullScreenPercentage = 0.1f;

		public InputDetectable pullInput;
		public UIPanel gachaPanel;

		public GachaSceneView gachaSceneView { get; private set; }
		public GachaCapsuleAnimView capsuleAnimView { get; private set; }

		private List<ItemVO> itemVOs;

		private Vector2 startDragPos;
		private bool isDragging;
		private bool waitingForRelease;

        private float openPercentage;


		protected override void Awake()
		{
			base.Awake();

			// Stretches this view over the main view so it covers the whole screen area the main
			// view spans.
			GetComponent<UIWidget> ().SetAnchor (UINavigationController.ViewByViewId (ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0);

			gachaSceneView = UIScenePrefabRefs.instance.gachaSceneView;
			capsuleAnimView = gachaSceneView.animView;
		}

		/// <summary>
		/// Sets up the gacha reveal scene, updating with all of the content to display a gacha reveal,
		/// including selecting the correct loot capsule model depending on the premuim/common
		/// </summary>
		/// <param name="itemVOs">A result of Item VO's to reveal</param>
		/// <param name="hardCurrencyPaid">If true, we show the premium drop, else, we show the basic drop (specified from config)</param>
		public void Init(List<ItemVO> itemVOs, bool hardCurrencyPaid)
		{
			this.itemVOs = itemVOs;

			capsuleAnimView.extreme = hardCurrencyPaid;
			capsuleAnimView.Reset ();
		}

		private void OnEnable()
		{
			// The gacha shop view is hidden while the reveal is up; OnOpenedSuccessfullyCoroutine
			// looks it up again by id after the modal pops.
			UIViewControllerMetaData shopViewMetaData = UINavigationController.ViewByViewId(ViewId.SHOP_GACHA);
			shopViewMetaData.view.gameObject.SetActive(false);

			pullInput.inputDownSignal.AddListener(OnDragStart);
			pullInput.inputDragSignal.AddListener (OnDrag);
			pullInput.inputReleaseSignal.AddListener (OnDragEnded);

			gachaSceneView.gameObject.SetActive (true);
		}

		private void OnDisable()
		{
			pullInput.inputDownSignal.RemoveListener(OnDragStart);
			pullInput.inputDragSignal.RemoveListener (OnDrag);
			pullInput.inputReleaseSignal.RemoveListener (OnDragEnded);

			// Deactivation ends an open sequence that is still playing, so its input block is
			// lifted here.
			if (openPercentage >= 1f)
			{
				openPercentage = 0;
				waitingForRelease = false;
			}

			gachaSceneView.gameObject.SetActive (false);
		}

		/// <summary>
		/// A touch-down is ignored until the previous pull has been released, so one drag can open
		/// the capsule only once.
		/// </summary>
		private void OnDragStart(InputDetectable input)
		{
			if(waitingForRelease)
			{
				return;
			}
				
			if(!isDragging)
			{
				startDragPos = UICamera.lastTouchPosition;
                openPercentage = 0;
				isDragging = true;

				StartCoroutine (capsuleAnimView.StartDragging ());
			}
		}

		private void OnDrag(InputDetectable input, Vector2 delta)
		{
			if(waitingForRelease)
			{
				return;
			}

			if(isDragging)
			{
				// Downward drags give a positive distance because NGUI screen y grows upwards;
				// upward drags are clamped to zero below.
				var distance = startDragPos.y - UICamera.lastTouchPosition.y;

				float maxDist = Screen.height * pullScreenPercentage;

                // Example: with a 1000 px tall screen and pullScreenPercentage 0.1, a 50 px pull
                // gives 0.5 and 100 px or more gives 1.
                openPercentage = Mathf.Clamp01(Mathf.Max(0, distance) / maxDist);

                capsuleAnimView.UpdateDrag(openPercentage);
                    
				// Clamp01 returns exactly 1 once the pull reaches maxDist, so the equality check
				// is reliable here.
				if(openPercentage == 1)
				{
					StartCoroutine(OnOpenedSuccessfullyCoroutine());
					isDragging = false;
					// Blocks further drag and down events until the finger is lifted, so the open
					// coroutine starts only once.
					waitingForRelease = true;	
				}
			}
		}

		private void OnDragEnded(InputDetectable input)
		{
			// While the open sequence plays, input stays blocked until the coroutine resets it.
			if (openPercentage >= 1f)
			{
				return;
			}

			waitingForRelease = false;
            isDragging = false;

			// A release short of a full pull plays the failed animation; a completed pull has
			// already started the open sequence.
			if (openPercentage < 1f)
			{
				StartCoroutine(capsuleAnimView.OpenFailedAnim());
			}
		}

		private IEnumerator OnOpenedSuccessfullyCoroutine()
		{
			yield return StartCoroutine (capsuleAnimView.Open ());

			capsuleAnimView.Reset ();

			//Fake an input up after the animation has completed
			isDragging = false;
			openPercentage = 0;
			waitingForRelease = false;


			// Waits one frame after resetting before the modal is popped and the rewards are
			// handed to the shop mediator.
			yield return null;

			navigationService.PerformNavigationOperation<Component> (new UINavigationInfo (UINavigationOperationType.POPMODAL, ViewId.INVALID, true, ViewId.INVALID));

			var shopView = UINavigationController.ViewByViewId (ViewId.SHOP_GACHA);
			var gachaShopMediator = shopView.view.gameObject.GetComponentInChildren<ShopGachaMediator> (true);
			gachaShopMediator.HandleGacha (itemVOs);
		}
        
		private void Update()
		{
			// Keeps feeding the last pull amount every frame, even when no drag event arrives.
			if (isDragging) 
			{
				capsuleAnimView.UpdateDrag (openPercentage);
			}
		}
	}
}
