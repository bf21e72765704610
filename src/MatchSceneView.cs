/*
 * Sets up the grid visuals of the match scene and attaches the loaded map. InitMap loads highlight
 * and arrow materials from Resources and registers them with the GridView singleton.
 * SetMapGameObject places the map under this view at the local origin, moves its whole hierarchy
 * to the game.scene layer and caches its component references. It then stops continuous lighting
 * updates, registers the map's intro and end-turn camera shots, blends to the intro shot, and
 * applies the map's clear colour to the match camera.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
namespace RalveZa
{
	public class MatchSceneView : View
	{
		[Inject]
		public IMatchCameraService matchCameraService { get; set; }

		public GameObject healthBar3DPrefab;

		public GameObject mapPrefabInstance { get; private set; }
		public MapPrefabVisualSettings mapPrefabVisualSettings { get; private set; }
		public MapPrefabReferencesContainer mapPrefabReferences { get; private set; }

		/// <summary>
		/// Reads through mapPrefabReferences, so it throws until SetMapGameObject has assigned that
		/// reference.
		/// </summary>
		public DravavikLighting mapLighting
		{
			get{return mapPrefabReferences.mapLighting;}
		}
		
		protected override void Awake()
		{
			base.Awake();
		}
		
		public void InitMap()
		{
			GridView.Instance.CreateNamedTheme(GridView.Themes.Highlight,
				         						Resources.Load<Material>("Materials/Grid/highbase"),
				         						Resources.Load<Material>("Materials/Grid/highcorner"),
				         						Resources.Load<Material>("Materials/Grid/highedge"));

			GridView.Instance.CreateNamedArrow(GridView.Themes.Plain,
         						Resources.Load<Material>("Materials/Grid/arrowstart"),
         						Resources.Load<Material>("Materials/Grid/arrowstraight"),
         						Resources.Load<Material>("Materials/Grid/arrowcorner"),
         						Resources.Load<Material>("Materials/Grid/arrowend"));

		}

		public void SetMapGameObject(GameObject createdMapGameObject)
		{
			mapPrefabInstance = createdMapGameObject;
			mapPrefabInstance.transform.parent = transform;
			mapPrefabInstance.transform.localPosition = Vector3.zero;
			GameObjectUtil.SetLayerRecursive(mapPrefabInstance,LayerMask.NameToLayer("game.scene"));
			mapPrefabReferences = mapPrefabInstance.GetComponent<MapPrefabReferencesContainer>();
			mapPrefabVisualSettings = mapPrefabInstance.GetComponent<MapPrefabVisualSettings>();
			
			// This must come after mapPrefabReferences is assigned, because mapLighting reads
			// through it.
			mapLighting.updateContinuous = false;
			
			// The shots are registered before BlendToIntroShot so that intro shots exist when the
			// blend starts.
			foreach(CameraShot cameraShot in mapPrefabReferences.introCameraShots){
				matchCameraService.AddCameraShot(cameraShot,MatchCameraShotId.Intro);
			}
			
			foreach(CameraShot cameraShot in mapPrefabReferences.endTurnCameraShots){
				matchCameraService.AddCameraShot(cameraShot,MatchCameraShotId.EndTurn);
			}
			
			matchCameraService.BlendToIntroShot(false);
			
			matchCameraService.matchCamera.backgroundColor = mapPrefabVisualSettings.cameraClearColor;
		}
	}
}
