/*
 * Loads the map's prefab bundle, keyed by the match's map id, and keeps the command alive until
 * the load callback runs. The callback instantiates the prefab, applies its material settings and
 * its optional visual settings, builds the grid to the map's width and height, and hands the map
 * object to the match scene view before releasing.
 */
using System;
using strange.extensions.command.impl;
using Object = UnityEngine.Object;

namespace RalveZa {
	public class LoadMapBundleCommand : Command {
		/// <summary>
		/// Edge width passed to MakeGrid for the grid tiles.
		/// </summary>
		private const float gridTileEdgeWidth = 0.01f;

		[Inject]
		public IBundleService bundleService { get; set; }
		[Inject]
		public IShaderLibraryService shaderLib { get; set; }

		[Inject]
		public MatchModel paramMatch { get; set; }

		public override void Execute() {
			bundleService.LoadBundle<MapPrefabBundle>(paramMatch.map.id, OnBundleLoaded);
			// Retain keeps the command from finishing here; the Release at the end of
			// OnBundleLoaded lets the command sequence continue.
			Retain();
		}

		private void OnBundleLoaded(string name, MapPrefabBundle mapPrefab) {
			var mapGameObject = Object.Instantiate(mapPrefab.prefab) as UnityEngine.GameObject;
			mapGameObject.name = name;

			// Apply Shader changes to object's bundled and settings 
			var bundledPrefabMaterialSettings = mapGameObject.GetComponent<BundledPrefabMaterialSettings>();
			bundledPrefabMaterialSettings.ApplyMaterialSettings(shaderLib);

			var turboPrefabSettings = mapGameObject.GetComponent<MapPrefabVisualSettings>();
			// Visual settings are optional on the prefab, unlike BundledPrefabMaterialSettings
			// above, which is used without a null check.
			if(turboPrefabSettings != null) {
				turboPrefabSettings.Apply();
			}
			
			GridView.Instance.MakeGrid(paramMatch.map.width, paramMatch.map.height, gridTileEdgeWidth);
			MatchSceneRoot sceneRoot = (MatchSceneRoot)GameScene.MATCH.contextView;
			sceneRoot.matchSceneView.SetMapGameObject(mapGameObject);
			Release();
		}
	}
}
