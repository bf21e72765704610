using UnityEngine;
using strange.extensions.injector.api;
using RalveZa.EntitySelectionSystem;

namespace RalveZa
{
	/// <summary>
	/// The managers that run the selected state of entity selection, and the flags they share.
	/// Setup builds every manager once on the selected state's object; Init and CleanUp then run
	/// them for each selection, the component actions last on Init and first on CleanUp, since
	/// they drive the other managers.
	/// </summary>
	public class SelectedStateManagersBlackboard
	{
		[Inject(GameSceneInjection.INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder { get; set; }

		public EntitySelectionBlackboard selectionBlackboard;
		public IStateMachine stateMachine;

		public UnitManager unitManager;
		public UnitPathAndLocationManager unitPathAndLocationManager;
		public UnitRangeViewManager unitRangeViewManager;
		public TileClickManager tileClickManager;
		public MovementPathManager movementPathManager;
		public ReticleVisualsManager reticleVisualsManager;
		public ActionMenuManager actionMenuManager;
		public DeployMenuManager deployManager;
		public ExecuteCommandManager commandManager;
		public ComponentActionsManager componentActionsManager;
		private DragManager dragManager;

		/// <summary>
		/// Set while a factory's deploy menu is open for the selected building.
		/// </summary>
		public bool isDeployMode;

		/// <summary>
		/// Set while the CEO is being deployed from the HQ; it must move before anything else.
		/// </summary>
		public bool isDravavikDeploy;

		/// <summary>
		/// Set by the drag manager while a unit is being dragged along a path; taps and camera drags
		/// are ignored meanwhile.
		/// </summary>
		public bool dragCurrentlyActive;

		/// <summary>
		/// Tutorials switch unit dragging off through a trigger; it is allowed otherwise.
		/// </summary>
		public bool dragIsAllowed = true;

		private MoveOrActionManager[] managers;

		/// <summary>
		/// Adds the managers to the given object, injects them from the match binder and hands
		/// them this blackboard. Calling it again replaces nothing: the state calls it once.
		/// </summary>
		public void Setup(EntitySelectionBlackboard selectionData, IStateMachine selectionStateMachine, GameObject managersContainer)
		{
			selectionBlackboard = selectionData;
			stateMachine = selectionStateMachine;

			unitManager = managersContainer.AddComponent<UnitManager>();
			unitPathAndLocationManager = managersContainer.AddComponent<UnitPathAndLocationManager>();
			unitRangeViewManager = managersContainer.AddComponent<UnitRangeViewManager>();
			tileClickManager = managersContainer.AddComponent<TileClickManager>();
			movementPathManager = managersContainer.AddComponent<MovementPathManager>();
			reticleVisualsManager = managersContainer.AddComponent<ReticleVisualsManager>();
			actionMenuManager = managersContainer.AddComponent<ActionMenuManager>();
			deployManager = managersContainer.AddComponent<DeployMenuManager>();
			commandManager = managersContainer.AddComponent<ExecuteCommandManager>();
			dragManager = managersContainer.AddComponent<DragManager>();
			componentActionsManager = managersContainer.AddComponent<ComponentActionsManager>();

			// In Init order: the unit first, the component actions last.
			managers = new MoveOrActionManager[]
			{
				unitManager,
				unitPathAndLocationManager,
				unitRangeViewManager,
				tileClickManager,
				movementPathManager,
				reticleVisualsManager,
				actionMenuManager,
				deployManager,
				commandManager,
				dragManager,
				componentActionsManager
			};

			IInjector injector = ((IInjectionBinder)injectionBinder).injector;
			foreach (MoveOrActionManager manager in managers)
			{
				injector.Inject(manager);
			}
			foreach (MoveOrActionManager manager in managers)
			{
				manager.Setup(this);
			}
		}

		public void Init()
		{
			foreach (MoveOrActionManager manager in managers)
			{
				manager.Init();
			}
		}

		/// <summary>
		/// Runs in reverse Init order, so the actions let go of the other managers before those
		/// clean up, and the unit (a deploy preview that was not used) goes last.
		/// </summary>
		public void CleanUp()
		{
			for (int i = managers.Length - 1; i >= 0; i--)
			{
				managers[i].CleanUp();
			}
			dragCurrentlyActive = false;
		}

		/// <summary>
		/// Drops the planned path (the unit goes back to its start), the previews, the range
		/// highlights and the tile listeners. With reinitializeActions the selected unit's actions
		/// are built again, which also forgets any tile selected for them.
		/// </summary>
		public void ResetUnitPathingAndActions(bool reinitializeActions)
		{
			movementPathManager.ClearMovementPath();
			reticleVisualsManager.ClearDamagePreview(true);
			reticleVisualsManager.ClearAdditionalTargets();
			actionMenuManager.HideActionMenu();

			if (reinitializeActions)
			{
				unitRangeViewManager.CleanUp();
				tileClickManager.ClearTileListeners();
				componentActionsManager.InitializeUnitComponentActions();
			}
		}
	}
}
