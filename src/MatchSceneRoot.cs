/*
 * Scene root component for the match scene. On Awake it builds and starts a MatchSceneContext with
 * itself as the view, then publishes itself through the static instance so code outside the
 * context can reach the inspector-assigned services, views and effect parents. OnDestroy clears
 * that reference after the base teardown, so instance is null once this root is gone.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace RalveZa
{
  // Main context for playing matches, use for all gameplay features.
  public class MatchSceneRoot : ContextView
  {
    // singleton for access to match context elsewhere
    public static MatchSceneRoot instance { get; private set; }

    // ControllerRoot Services
    public PlayerCommandService playerCommandService;
    public MatchUnitGameObjectService unitGameObjectService;
    public PlayerGameObjectService playerGameObjectService;
    public LootGameObjectService lootGameObjectService;
    public BuildingGameObjectService buildingGameObjectService;
    public TerrainGameObjectService terrainGameObjectService;
    public UnitIndicatorsService unitIndicatorsService;
    public UnitThreatRangeService unitThreatRangeService;
    public UnitDialogueService unitDialogueService;
    public MatchGridService gridService;
    public GlobalStatusEffectService globalStatusEffectService;
    public Spark.Impl.SparkAgentService spark;
    public MatchCameraService matchCameraService;
    public PlayerColorService playerColorService;
    [Space(10f)]
    public EntitySelectionSystem.EntitySelectionController entitySelectionController;

    public SwfPathfinder pathFinder;
    public PlaybackController playbackController;

    // Scene Views
    [Space(10f)]
    public MatchSceneView matchSceneView;
    public TileHighlightsView tileHighlightsView;
    public AuraTileHighlightsView auraTileHighlightsView;
    public TileSelectionView tileSelectionView;
    public WeatherView weatherView;

    [Space(10f)]
    public GameObject triggerData;
    public GameObject triggerContainer;
    public GameObject actionContainer;
    public Transform matchEffectsParent;
    public Transform unitEffectsParent;
    public Transform unitIndicatorsParent;

    void Awake()
    {
      context = new MatchSceneContext(this, true);
      context.Start();
      // Set only after context.Start() returns, so anything that runs synchronously during context
      // startup and reads MatchSceneRoot.instance still sees its prior value.
      instance = this;
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      // Cleared after base.OnDestroy, so the context teardown still runs while instance points at
      // this root.
      instance = null;
    }
  }
}
