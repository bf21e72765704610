/*
 * Drives the look and sound of a frenzy status on a unit. When played or looped it sets the
 * animator's special_state_weight to 1 only on the turn the status was applied and 0 afterwards.
 * Playing also starts a looping sound plus a one-shot activation sound, then a frame later
 * dispatches the tile-selected signal for the unit's tile. The looping source is kept in
 * audioSource so that stopping the effect or destroying the view stops it and clears the
 * reference.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa {

public class FrenzyStatusEffectView : UnitStatusEffectView {
    private AudioSource audioSource;

    [Inject]
    public PlayerSelectedTileSignal enabledStateTileSelectedSignal { get; set; }

    [Inject]
    public IAudioService audioService { get; set; }

    protected override IEnumerator InternalPlayNewEffect(string visualId) {
        // First turn means no turns have elapsed: duration 3 with 3 remaining gives 0, so weight
        // 1; with 2 remaining, weight 0.
        bool isFirstTurn = associatedEffect.duration - associatedStatusEffect.remainingTurns == 0;
        unitView.animator.SetFloat("special_state_weight", isFirstTurn ? 1 : 0);
        StartFrenzyEffect();
        yield return null;
        // Show attack range on frenzy
        enabledStateTileSelectedSignal.Dispatch(unit.currentTile);
    }

    protected override void OnDestroy() {
        if (audioSource) {
            audioService.Stop(audioSource);
            audioSource = null;
        }
        base.OnDestroy();
    }

    private void StartFrenzyEffect() {
        // Sounds start only while no looping source is held, so replaying the effect does not
        // stack extra loops.
        if (audioSource == null) {
            audioSource = audioService.PlayFX("Sounds/Battle/dravavik killstreak-flyloop", transform, 1f, true, false);
            audioService.PlayFX("Sounds/Battle/dravavik killstreak-mode-on", transform, 1f, false, false);
        }
    }

    protected override void InternalStartEffectLoop(string visualId) {
        bool isFirstTurn = associatedEffect.duration - associatedStatusEffect.remainingTurns == 0;
        unitView.animator.SetFloat("special_state_weight", isFirstTurn ? 1 : 0);
	}


	protected override void InternalStopEffect(string visualId) {
        if (audioSource) {
            audioService.Stop(audioSource);
            audioSource = null;
        }
        // Clears the special-state blend so the unit's animation returns to normal once the status
        // ends.
        unitView.animator.SetFloat("special_state_weight", 0);
		Destroy(gameObject);
	}
}

} // namespace RalveZa
