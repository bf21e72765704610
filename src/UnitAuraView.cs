/*
 * Creates the aura visual for this unit the first time an aura is activated, then repositions and
 * shows it on each activation. Deactivating before the first activation does nothing. The effect
 * object lives under the match scene's effects parent rather than under this unit, so OnDestroy
 * destroys it explicitly.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.implicitBind;

namespace RalveZa
{
	public class UnitAuraView : View
	{
		[Inject]
		public IPlayerColorService playerColorService 
		{ 
			get; set; 
		}
		
		[Inject]
		public IMatchGridService gridService
		{ 
			get; set; 
		}

		/// <summary>
		/// Assigned only in DeployAuraVisuals, so it is null until the first activation.
		/// </summary>
		public UnitView unitView { get; private set; }
		public UnitAuraEffectView auraEffectView { get; private set; }

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (auraEffectView != null)
			{
				Destroy(auraEffectView.gameObject);
			}
		}

		public void ActivateAuraVisuals(AuraComponentModel aura)
		{
			if (auraEffectView == null)
			{
				DeployAuraVisuals(aura);
			}

			// Repositioned on every activation because the effect is not parented to the unit and
			// would otherwise stay where the unit was.
			auraEffectView.transform.position = gridService.TileToWorld(unitView.associatedUnit.currentTile.position);
			auraEffectView.ActivateVisuals();
		}

		public void DeactiveAuraVisuals(AuraComponentModel aura)
		{
			if (auraEffectView == null)
			{
				return;
			}
			auraEffectView.DeactiveVisuals();
		}

		private void DeployAuraVisuals(AuraComponentModel aura)
		{
			unitView = GetComponent<UnitView>();
			var playerColor = playerColorService.GetPlayerColor(unitView.associatedUnit.owner);
			// Any visual id containing "debuff", ignoring case, counts as a debuff.
			var isBuff = !aura.visualId.ToLower().Contains("debuff");
			
			// Every aura uses the same generic dome prefab, placed on the "game.effects" layer
			// together with its children.
			GameObject prefab = Resources.Load<GameObject>("Prefabs/Effects/UnitAuras/aura_dome_generic");
			GameObject auraViewGO = NGUITools.AddChild(MatchSceneRoot.instance.unitEffectsParent.gameObject, prefab);
			GameObjectUtil.SetLayerRecursive(auraViewGO, LayerMask.NameToLayer("game.effects"));
			
			auraEffectView = auraViewGO.GetComponent<UnitAuraEffectView>();
			auraEffectView.Init(unitView, isBuff, aura.GetAuraLongestRange(), playerColor);
		}
	}
}
