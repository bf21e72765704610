/*
 * Sets up everything that needs the injected match's map or state once the match scene exists. It
 * builds the scene view's map, feeds the map to both tile highlight views and the grid service,
 * and also to the weather effect service when weather is set. It then hands the turn actions to
 * the player command service and the match state to the four model factories, all in one
 * synchronous pass.
 */
using strange.extensions.command.impl;

namespace RalveZa {
	public class InitMapRelatedServicesCommand : Command {
		[Inject(NamedInjection.TILE_HIGHLIGHTS_VIEW)]
		public TileHighlightsView tileHighlightsView { get; set; }

		[Inject(NamedInjection.AURA_TILE_HIGHLIGHTS_VIEW)]
		public AuraTileHighlightsView auraTileHighlightsView { get; set; }

		[Inject]
		public IMatchGridService gridService { get; set; }

		[Inject]
		public IGlobalStatusEffectService globalStatusEffectService { get; set; }

		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }

		[Inject]
		public ITerrainModelFactory terrainModelFactory { get; set; }

		[Inject]
		public IBuildingModelFactory buildingModelFactory { get; set; }

		[Inject]
		public IUnitModelFactory unitModelFactory { get; set; }

		[Inject]
		public ILootModelFactory lootModelFactory { get; set; }

		[Inject]
		public MatchModel paramMatch { get; set; }

		public override void Execute() {
			// Requires the match scene's context view to be a MatchSceneRoot, otherwise the cast
			// throws.
			MatchSceneRoot sceneRoot = (MatchSceneRoot)GameScene.MATCH.contextView;
			sceneRoot.matchSceneView.InitMap();
			tileHighlightsView.Init(paramMatch.map);
			auraTileHighlightsView.Init(paramMatch.map);
			gridService.Init(paramMatch.map);
			// Weather is optional: with a null or empty weather setting, the global status effect
			// service is left uninitialised.
			if(!string.IsNullOrEmpty(paramMatch.settings.weather)) {
				globalStatusEffectService.Init(paramMatch.map, paramMatch.settings.weather);
			}
			playerCommandService.Init(paramMatch.turnActions, paramMatch);
			buildingModelFactory.Init(paramMatch.state);
			unitModelFactory.Init(paramMatch.state);
			lootModelFactory.Init(paramMatch.state);
			terrainModelFactory.Init(paramMatch.state);
		}
	}
}
