/*
 * Loads a unit's prefab and shows one instance of it in a container chosen by the unit's kind,
 * viewed by a dedicated model camera. Init stores the unit model and prefab key, then starts a
 * coroutine. The coroutine destroys the previous instance, waits for the prefab service to load,
 * creates the new instance, copies the container's layer onto it, attaches animation event
 * signals, turns off its shadow renderers and applies the player color. PlayAttackAnimation works
 * on whichever instance was created last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using System.Linq;

namespace RalveZa
{
	public class UnitModelScalerView : View
	{

		[Header("Camera")]
		public Camera modelCamera;
		[Header("Unit Container")]
		public Transform vehicleModelContainer;
		public Transform dravavikModelContainer;
		public Transform infantryModelContainer;

		public Transform airModelContainer;

        public Transform seaModelContainer;

		[Inject]
		public IUnitPrefabService unitPrefabService { get; set; }

		[Inject]
		public IPlayerColorService playerColorService { get; set; }

		/// <summary>
		/// Holds the instance from the most recent load; it is destroyed at the start of the next
		/// one.
		/// </summary>
		public GameObject currentDravavikInstance { get; private set; }
		public UnitPrefabSettings currentDravavikPrefabSettings { get; private set; }
		[System.NonSerialized]
		public KeyValuePair<ComponentedUnitModel, string> unitInfo;
		[System.NonSerialized]
		public UnitAnimationEventSignals animationEventSignals;
		public Animator unitAnimator { get; private set; }

		protected override void Start()
		{
			base.Start();
			// Without a camera, nothing is moved to another layer.
			if (modelCamera == null)
				return;
			NGUITools.SetLayer(modelCamera.gameObject, LayerMask.NameToLayer("unitmoreinfo"));
		}

		public void Init(KeyValuePair<ComponentedUnitModel, string> unitInfo)
		{
			// If either half is null, the previous model and unitInfo stay as they were.
			if (unitInfo.Key == null || unitInfo.Value == null)
				return;
			this.unitInfo = unitInfo;
			StartCoroutine(SetUnitImageInternal());
		}

		private IEnumerator SetUnitImageInternal()
		{
			//Destroy old unit
			if (currentDravavikInstance != null)
			{
				// Destroyed before the load starts, so no model is shown while the new prefab
				// loads.
				Destroy(currentDravavikInstance);
			}

			yield return StartCoroutine(unitPrefabService.LoadUnitPrefabCoroutine(unitInfo.Value));
			// Infantry is the default. Checks run in order: dravavik, then air, then sea, then
			// "ground_ground" (vehicle). The first match wins.
			var container = infantryModelContainer;

			if(unitInfo.Key.unitModel.isDravavik)
			{
				container = dravavikModelContainer;
			}
			else if(unitInfo.Key.unitModel.movementTypeFlag == UnitMovementType.Air)
			{
				container = airModelContainer;
			}
            else if (unitInfo.Key.unitModel.movementTypeFlag == UnitMovementType.Sea)
            {
                container = seaModelContainer;
            }
            else if (unitInfo.Key.unitModel.movementType == "ground_ground")
            {
                container = vehicleModelContainer;
            }

			currentDravavikInstance = unitPrefabService.CreateUnitInstance(unitInfo.Value, container);

			currentDravavikPrefabSettings = currentDravavikInstance.GetComponent<UnitPrefabSettings>();
			unitAnimator = currentDravavikInstance.GetComponent<Animator>();

			// Applies the container's layer to the instance and all of its children.
			GameObjectUtil.SetLayerRecursive(currentDravavikInstance, container.gameObject.layer);

			//add the signal interceptor to have some signals and invokemethods with the animations
			animationEventSignals = currentDravavikInstance.AddComponent<UnitAnimationEventSignals>();

			//disable the sharrow sihouete
			foreach (var shadowCaster in currentDravavikPrefabSettings.visualSettings.shadowMeshRenderers)
			{
				shadowCaster.enabled = false;
			}

			//set the color
			playerColorService.UpdatePlayerColor(currentDravavikInstance);
		}

		/// <summary>
		/// Reads the prefab settings and animator stored by the last completed
		/// SetUnitImageInternal.
		/// </summary>
		public void PlayAttackAnimation()
		{
			// Needs a loaded model first; before that, currentDravavikPrefabSettings is null. Only
			// the first attack clip is played.
			var clips = currentDravavikPrefabSettings.attackSettings.attackAnimClips;
			if (clips != null && clips.Count() > 0)
				unitAnimator.Play(clips[0].name);
		}
	}
}
