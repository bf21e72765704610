/*
 * Turns game events for one unit into animator parameters on each of its visual parts: selection,
 * hits, turn changes, auras and death. Init must run first, because it caches the UnitView and the
 * part list that every other handler reads. unitModel is read through that UnitView. Shadow
 * casting on the parts is switched off when the prefab has dedicated shadow meshes. The death
 * coroutine fires the destroyed trigger, fades the drop shadow along the first part's animation
 * and hides it at the end.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
  public class UnitVisualStateView : View
  {
    public UnitView unitView { get; private set; }
    public UnitModel unitModel
    {
      // Reads through unitView, so it is null-unsafe before Init.
      get { return unitView.associatedUnit; }
    }

    public void Init()
    {
      unitView = GetComponent<UnitView>();

      UnitVisualSettingsVO visualSettings = unitView.prefabSettings.visualSettings;

      visualParts = visualSettings.visualParts;
      // Parts cast their own shadows only when the shadow mesh list is empty; all parts receive
      // shadows.
      bool hasShadowMesh = visualSettings.shadowMeshRenderers.Count > 0;

      foreach (UnitVisualPartInfo part in visualParts)
      {
        Renderer partRnd = part.transform.renderer;
        partRnd.castShadows = !hasShadowMesh;
        partRnd.receiveShadows = true;
      }
    }

    public void OnPlayerSelectedTile(TileModel selectedTile)
    {
      // The unit counts as selected only when the chosen tile holds this very unit. A null tile or
      // an empty tile deselects it.
      bool isSelected = selectedTile != null && selectedTile.unit != null && unitModel == selectedTile.unit;

      foreach (UnitVisualPartInfo part in visualParts)
      {
        part.animator.SetBool("is_selected", isSelected);
      }
    }

    public void OnUnitDamaged(int uid, int newHealth)
    {
      // The damage event reaches every unit, so units whose uid does not match ignore it.
      if (unitModel.uid != uid)
        return;
      foreach (UnitVisualPartInfo part in visualParts)
      {
        // Restarts the hit animation from its start on layer 0, even if it is already playing.
        part.animator.Play("highlight_hit", 0, 0f);
      }
    }

    public void OnPlayerTurnStarted(BattleFlowBlackboard battleFlowBlackboard)
    {
      bool forceAsDefending = unitModel.team == PlayerTeam.Enemy;

      foreach (UnitVisualPartInfo part in visualParts)
      {
        // Selection is cleared on every part at the start and end of a turn.
        part.animator.SetBool("is_selected", false);
      }
    }
    public void OnPlayerTurnEnded(PlayerStateModel playerState)
    {
      foreach (UnitVisualPartInfo part in visualParts)
      {
        part.animator.SetBool("is_selected", false);
      }
    }

    public void OnAuraVisualsChanged(List<EmittingUnitAuraTuple> aurasAffectingUnit, PlayerStateModel localPlayer)
    {
      isInAura = aurasAffectingUnit.Count > 0;
      float auraMix = 0f;
      // aura_blend is 1 for two or more auras. It is 0.5 for one aura whose emitting unit is owned
      // by another player. It is 0 for one aura from the local player's unit or for no aura.
      if (aurasAffectingUnit.Count >= 2)
      {
        auraMix = 1f;
      }
      else if (aurasAffectingUnit.Count == 1)
      {
        var singleAuraTuple = aurasAffectingUnit[0];
        if (singleAuraTuple.emittingUnit.owner != localPlayer)
        {
          auraMix = 0.5f;
        }
      }
      foreach (UnitVisualPartInfo part in visualParts)
      {
        part.animator.SetBool("is_in_aura", isInAura);
        part.animator.SetFloat("aura_blend", auraMix);
      }
    }

    private List<UnitVisualPartInfo> visualParts;

    private bool isInAura = false;

    public IEnumerator DeathFadeOutCoroutine()
    {
      // With no parts the coroutine ends at once and the drop shadow stays visible.
      if (visualParts.Count == 0)
        yield break;

      foreach (UnitVisualPartInfo visualPartInfo in visualParts)
      {
        visualPartInfo.animator.SetTrigger("on_destroyed");
      }

      // The first part's animator serves as the clock for the whole fade.
      UnitVisualPartInfo visualPart = visualParts[0];
      Material dropShadowMat = unitView.dropShadow.renderer.material;
      float dropShadowVisibility = dropShadowMat.GetFloat("_Visibility");
      while (true)
      {
        AnimatorStateInfo stateInfo = visualPart.animator.GetCurrentAnimatorStateInfo(0);
        // The loop ends once layer 0 is in the "destroyed" state and past 95% of it.
        if (stateInfo.IsName("destroyed") && stateInfo.normalizedTime > 0.95f)
          break;

        // Scales the starting visibility by the remaining animation progress, e.g. 0.8 * 0.5 = 0.4
        // halfway through.
        dropShadowMat.SetFloat("_Visibility", dropShadowVisibility * (1f - stateInfo.normalizedTime));
        yield return null;
      }
      // Hidden after the loop, since the fade stops short of zero.
      unitView.dropShadow.gameObject.SetActive(false);
    }
  }
}
