/*
 * Picks the first screen after startup. A logged-out user gets the login landing view, and the
 * skipFtue and forceFtue flags go straight to the main menu or the tutorial. Otherwise a server
 * request for the two tutorial keycard tags chooses between tutorial, main menu or an ongoing
 * match. A presentation-change listener can open the daily quest once the headquarters view
 * appears; Cleanup removes that listener and releases the command.
 */
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadInitialScreenCommand : strange.extensions.command.impl.Command
    {
        public LoadInitialScreenCommand() : base()
		{
		}
		
		#region Properties
		[Inject]
		public IUserModel userModel {get; set;}

		[Inject]
		public LoadSceneAdditiveSignal loadSceneAdditiveSignal {get; set;}

		[Inject]
		public INetworkService networkService {get; set;}

		[Inject]
		public IMessageService messageService {get; set;}

		[Inject]
		public IMatchService matchService {get; set;}

		[Inject]
		public ICurrentMatchService currentMatchService {get; set;}
		
		[Inject]
		public IVersionedKeyedGameDataProvider<MissionVO> missionData {get; set;}

		[Inject]
		public INavigationService navigationService {get; set;}

		[Inject]
		public StartFtueSignal startFtueSignal {get; set;}

		[Inject]
		public GoToHQMenuSignal goToHQMenuSignal {get; set;}

		[Inject]
		public GoToFTUESignal goToFTUESignal {get; set;}		

		[Inject]
		public GoToDailyQuestSignal goToDailyQuestSignal {get; set;}

		[Inject]
		public IOperationExecutor operationExecutor {get; set;}

		[Inject]
		public IQuestService questService {get;set;}

		[Inject]
		public UINavigationPresentableStateChangeSignal presentableStateChangeSignal {get;set;}

		[Inject]
		public SendAppLoadAnalyticsSignal sendAppLoadAnalyticsSignal {get; set;}
		#endregion
		
		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadInitialScreenCommand");

			// The listener is added before any branch. Cleanup removes it, and the landing screen
			// path removes it directly.
			presentableStateChangeSignal.AddListener(OnPresentationChanged);

			if (!userModel.loggedIn)
			{
				presentableStateChangeSignal.RemoveListener(OnPresentationChanged);
				LoadLandingScreen();
				return;
			}

			// These early returns skip Retain; the listener stays attached and is removed by
			// Cleanup when a presentation change arrives.
			if(GameProperties.skipFtue)
			{
				LoadMainScreen();
				return;
			}

			else if(GameProperties.forceFtue)
			{
				LoadFtueScene();
				return;
			}
				
			// Held from here until Cleanup runs, either in a request callback or after a
			// presentation change.
			Retain();

			var itemRequestVO = new GetItemRequestVO(
				null,
				null,
				new List<string>()
				{
					Ftue.ftueKeycardTag,
					Ftue.corpNameKeycardTag
				});

			itemRequestVO.onSuccess = response =>
			{
				// Neither keycard tag returned an item, so the tutorial scene is loaded and the
				// command finishes.
				if (response.items == null || response.items.Count == 0)
				{
					LoadFtueScene();
					Cleanup();
				}
				else
				{
					var currentMatch = currentMatchService.currentMatch;

					if(currentMatch == null)
					{
						// No Cleanup here: the command stays retained until the headquarters
						// presentation change reaches OnPresentationChanged.
						LoadMainScreen();
					}
					else
					{
						sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.INITIAL_SCREEN_PN_MATCH);
						Cleanup();
					}
				}
			};

			itemRequestVO.onFailure = response =>
			{
				messageService.ShowError("Failed to check for items...", true);
				Fail();
				Cleanup();
			};

			networkService.ExecuteRequest(itemRequestVO);
		}
		#endregion

		#region Private
		private void LoadMainScreen()
		{
			goToHQMenuSignal.Dispatch();

			sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.INITIAL_SCREEN_HQ);
		}

		private void LoadFtueScene()
		{			
			Ftue.isFtueFlow = true;

			if(GameProperties.skipFtueIntro) startFtueSignal.Dispatch();
			else goToFTUESignal.Dispatch();

			sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.INITIAL_SCREEN_FTUE);
		}

		private void LoadLandingScreen()
		{
			var landingGameObject = UnityEngine.GameObject.FindGameObjectWithTag("LoginLanding");

			// Reuses a landing object already tagged in the scene; otherwise one is instantiated
			// from the Resources prefab.
			if(landingGameObject == null)
			{
				var landingPrefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/UI/LoginLandingView");
				landingGameObject = UnityEngine.Object.Instantiate(landingPrefab) as UnityEngine.GameObject;
			}

			landingGameObject.SetActive(true);

			sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.INITIAL_SCREEN_LANDING);
		}

		/// <summary>
		/// Opens the daily quest only when the top view is headquarters, it has just been
		/// presented, and the quest service reports a new or completed daily quest; any other
		/// change calls Cleanup at once.
		/// </summary>
		private void OnPresentationChanged(PresentState presentState, BasePresentableView presentableView)
		{
			UIViewControllerMetaData viewMeta = navigationService.GetTopViewMeta();

			if(viewMeta != null
				&& viewMeta.name == UINavigationController.ViewIdToViewName(ViewId.HEADQUARTERS)
				&& presentState == PresentState.Presented
				&& questService.HasNewOrCompletedDailyQuest())
			{
				operationExecutor.Execute(ShowDailyQuest());
			}
			else
			{
				Cleanup();
			}
		}

		private IEnumerator ShowDailyQuest()
		{
			GarageSceneView garageSceneView = UIScenePrefabRefs.instance.garageSceneView;

			// Yielding null waits one frame, so this polls each frame until the garage scene
			// reports its intro completed.
			while(!garageSceneView.introCompleted)
			{
				yield return null;
			}

			goToDailyQuestSignal.Dispatch();
			Cleanup();
		}

		private void Cleanup()
		{
			presentableStateChangeSignal.RemoveListener(OnPresentationChanged);

			Release();
		}
		#endregion
    }
}
