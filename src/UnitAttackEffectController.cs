/*
 * Coordinates one unit attack from spawn to damage. Init loads the effect prefab (falling back to
 * a default), spawns one effect per spawn locator, works out the total hit count and subscribes to
 * the attacker's animation-event signals. Charge, emit, hit and stop events then drive the spawned
 * effects. Each damage dispatch advances a hit counter, moves every target's shown health toward
 * its final value and raises onImpactSignal. After the stop event, a coroutine waits for every
 * effect to destroy itself and then applies any hits still owed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using RalveZa.AttackEffects;
using UnityEngine;

namespace RalveZa
{
    /// <summary>
    /// Responsible for applying all effects as a result of a unit's attack
    /// Spawns the effects needed, and synchronizes the animation events, damage changes and effect changes
    /// </summary>
    public class UnitAttackEffectController : MonoBehaviour
    {
        private static Transform matchEffectsParent;

        private UnitView attackerView;
        private AttackComponentModel attackComponentModel;
        private AffectedTarget[] affectedTargets;
        private GamePieceView[] targetGamePieces;
        private UnitAttackSettingsVO effectSettings;
        private GameObject effectPrefab;

        /// <summary>
        /// Taken from the last effect created in Init. It decides whether the melee hit count
        /// replaces the summed count.
        /// </summary>
        private AttackEffectType effectType;
        private bool isEffectiveAttack;

        private AttackEffectView[] spawnedEffects;

        /// <summary>
        /// Lets OnAnimEnded tell whether stop handling has already run.
        /// </summary>
        private bool stopEventHasTriggered;

        /// <summary>
        /// Expected damage dispatches for the whole attack. numHitsCompleted counts toward this
        /// value and is never allowed to exceed it.
        /// </summary>
        private int totalNumberOfHits;
        private int numHitsCompleted;
        private int numSpawnsCompleted;

        public Signal<bool> onImpactSignal = new Signal<bool>(); // param wasFinalHit

        /// <summary>
        /// Index of the next effect to start. Each emit event starts one effect, in locator order.
        /// </summary>
        private int nextEmitIndex;

        [Inject(GameSceneInjection.INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder { get; set; } 
        
        [Inject]
        public ICombatCalculations combatCalculations { get; set; }
        
        public void Init(UnitView attacker, AttackComponentModel attackComponentModel, UnitAttackSettingsVO effectSettings, AffectedTarget[] targets, GamePieceView[] targetGamePieces)
        {
            this.attackerView = attacker;
            this.attackComponentModel = attackComponentModel;
            this.affectedTargets = targets;
            this.targetGamePieces = targetGamePieces;
            this.effectSettings = effectSettings;

            // Resources.Load returns null for a missing path, in which case the default effect
            // prefab is used instead.
            this.effectPrefab = Resources.Load(effectSettings.prefabPath) as GameObject;
            if (effectPrefab == null)
            {
                this.effectPrefab = Resources.Load("Prefabs/Effects/UnitAttacks/default_effect") as GameObject;
            }

            isEffectiveAttack = false;
            // Effectiveness is judged only against the first target, and only when that target is
            // a unit; otherwise the attack counts as not effective. targets must hold at least one
            // entry.
            if (targets[0] != null && targets[0].targetUnit != null)
            {
                isEffectiveAttack = combatCalculations.IsEffectiveAttack( attacker.associatedUnit, targets[0].targetUnit, attackComponentModel );
            }
            

            Transform[] locators = FindLocators();

            // Creates one effect per locator, in locator order. Each creation also overwrites
            // effectType.
            spawnedEffects = locators.Select(t => CreateEffectInstance(t)).ToArray();

            // For example, two locators whose effects report 3 hits each give 6 expected hits. For
            // melee, the settings value replaces this sum.
            totalNumberOfHits = spawnedEffects.Select(e => e.numHits).Sum();
            if (this.effectType == AttackEffectType.Melee)
            {
                totalNumberOfHits = effectSettings.meleeNumHits;
            }

            UnitAnimationEventSignals signals = attackerView.animationEventSignals;
            signals.onAttackEffectCharge.AddListener(OnAnimEventChargeTriggered);
            signals.onAttackEffectEmit.AddListener(OnAnimEventEmitTriggered);
            signals.onAttackEffectHit.AddListener(OnAnimEventHitTriggered);
            signals.onAttackEffectStop.AddListener(OnAnimEventStopTriggered);

            if (GameProperties.attackEffectsDebugEnabled)
            {
                // Debug mode slows the game to a tenth of normal speed while this controller
                // exists; OnDestroy restores normal speed.
                Time.timeScale = 0.1f;
            }
        }

        private Transform[] FindLocators()
        {
            Transform[] locators = effectSettings.spawnLocators;
            
            // With no configured locators, the attacker's own transform is used, so at least one
            // effect is always spawned.
            if (locators.Length == 0)
            {
                Logger.Warn(gameObject.name + " has no attack locators. Using unit transform as locator.");
                return new Transform[] { attackerView.transform };
            }
            
            return locators;
        }

        private void OnDestroy()
        {
            // Mirrors the four subscriptions made in Init.
            UnitAnimationEventSignals signals = attackerView.animationEventSignals;
            signals.onAttackEffectCharge.RemoveListener(OnAnimEventChargeTriggered);
            signals.onAttackEffectEmit.RemoveListener(OnAnimEventEmitTriggered);
            signals.onAttackEffectHit.RemoveListener(OnAnimEventHitTriggered);
            signals.onAttackEffectStop.RemoveListener(OnAnimEventStopTriggered);

            if (GameProperties.attackEffectsDebugEnabled)
            {
                Time.timeScale = 1f;
            }
        }

        private AttackEffectView CreateEffectInstance(Transform locator)
        {
            
            GameObject effectGo = Instantiate(effectPrefab) as GameObject;
            effectGo.name = string.Format("{0}, {1}, {2}", effectPrefab.name, attackerView.associatedUnit.name, locator.gameObject.name);
            // Kept inactive until a charge or emit event activates it.
            effectGo.SetActive(false);
            
            AttackEffectView effect = effectGo.GetComponent<AttackEffectView>();
            
            // Injected before Init, so the effect's services are set before any of its phase
            // methods run.
            injectionBinder.injector.Inject(effect);
            effect.transform.parent = MatchSceneRoot.instance.matchEffectsParent;
            effect.transform.position = new Vector3(40, 0, 0);
            effect.transform.localRotation = Quaternion.identity;
            
            effect.Init(attackerView, attackComponentModel, affectedTargets, targetGamePieces, locator, isEffectiveAttack );
            // Every damage dispatch from any effect feeds the shared hit counter.
            effect.onDamageEnemy.AddListener(OnDamage_ApplyDamageToAllTargets);
            
            effectType = effect.effectType;
            
            return effect;
        }

        public IEnumerator WaitForAllSpawnsToComplete() 
        {
            float totalWaitTime = 0;

            while (true)
            {
                // Time.deltaTime is scaled, so the 4 s failsafe counts game time and lasts longer
                // in real time while the debug slow-down is active.
                totalWaitTime += Time.deltaTime;
                if (totalWaitTime > 4)
                {// failsafe in case no impact is ever reached
                    Logger.Error("UnitAttackEffectController.WaitForAllSpawnsToComplete: still no spawns after threshold delay");
                    yield break;
                }

                // Finished once every effect has been started by an emit event.
                if (numSpawnsCompleted >= spawnedEffects.Length) 
                    yield break;
                yield return null;
            }
        }


        public IEnumerator WaitForEffectsToComplete()
        {
            float totalWaitTime = 0;

            while (true )
            {
                totalWaitTime += Time.deltaTime;
                if (totalWaitTime > 4)
                {// failsafe in case no impact is ever reached
                    Logger.Error("UnitAttackEffectController.WaitForEffectsToComplete: still no impacts after threshold delay");
                    foreach (AttackEffectView effect in spawnedEffects) {
                        if( effect == null )
                            continue;
                        Logger.Error( "...spawnedEffect still alive: " + effect.gameObject.name + " (probably means it didn't destroy itself after finishing)", effect.gameObject );
                    }
                    yield break;
                }
                
                // Finished only when completed hits equal the expected total exactly.
                if (numHitsCompleted == totalNumberOfHits)
                    yield break;
                yield return null;
            }
        }

        #region Animation Signal Handling
        
        private void OnAnimEventChargeTriggered()
        {
            foreach (AttackEffectView effect in spawnedEffects)
            {
                // The effect must be active before it can start its own coroutines.
                if (!effect.gameObject.activeSelf)
                {
                    effect.gameObject.SetActive(true);
                }
               effect.StartCharging();
            }
        }

        private void OnAnimEventEmitTriggered()
        {
            // Emit events beyond the number of spawned effects are ignored with a warning.
            if (nextEmitIndex >= spawnedEffects.Length)
            {
                Logger.Warn( "Unit 'AttackEffectEmit' triggered, but there are no locators to spawn from: " + attackerView.gameObject.name);
                return;
            }
            
            AttackEffectView effect = spawnedEffects[nextEmitIndex];
            if (!effect.gameObject.activeSelf)
            {
                effect.gameObject.SetActive(true);
            }
            effect.StartEffect();
            numSpawnsCompleted++;
            nextEmitIndex++;
        }

        private void OnAnimEventHitTriggered()
        {
            // Only the first spawned effect receives hit events; the others never get
            // TriggerImpact.
            AttackEffectView effect = spawnedEffects.FirstOrDefault();
            if (effect != null)
            {
                effect.TriggerImpact();
            }
        }

        private void OnAnimEventStopTriggered()
        {
            stopEventHasTriggered = true;
            foreach (AttackEffectView effect in spawnedEffects)
            {
                effect.StopEffect();
            }
            
            // Once the effects are gone, any hits they never dispatched are still applied.
            StartCoroutine(EnsureDamageIsApplied());
        }

        public void OnAnimEnded()
        {
            foreach (AttackEffectView effect in spawnedEffects)
            {
                if (effect != null)
                {
                    effect.OnAnimEnded();
                }
            }
            
            // If the animation ended without a stop event, stop handling runs here, so effects
            // still stop and the damage fallback still starts.
            if (!stopEventHasTriggered)
            {
                //did not receive the stop event
                OnAnimEventStopTriggered();
            }

        }
        
        private IEnumerator EnsureDamageIsApplied()
        {
            while( true ) {
                // Unity's null check is true for destroyed objects, so this counts the effects
                // that have not yet destroyed themselves.
                int numEffectsStillAlive = spawnedEffects.Where(e => e != null).Count();
                if( numEffectsStillAlive == 0 )
                    break;
                yield return null;
            }

            // Each call raises numHitsCompleted by one, so this loop applies all remaining hits in
            // a single frame and stops at the total. With a total of 0, it does nothing.
            while (numHitsCompleted < totalNumberOfHits)
            {
                OnDamage_ApplyDamageToAllTargets();
            }
        }
        
        private void OnDamage_ApplyDamageToAllTargets()
        {
            // Dispatches beyond the expected total are ignored with a warning.
            if (this.numHitsCompleted >= this.totalNumberOfHits)
            {
                Logger.Warn("ApplyDamageToAllTargets has been called more often than the number of impacts expected.");
                return;
            }
            
            this.numHitsCompleted += 1;

            // Fraction of the attack delivered so far. For example, hit 2 of 4 gives 0.5.
            float damagePercent = this.numHitsCompleted / (float) totalNumberOfHits;

            this.onImpactSignal.Dispatch(this.numHitsCompleted == this.totalNumberOfHits);
            
            for (int i = 0; i < this.affectedTargets.Length; i++)
            {
                AffectedTarget affectedTarget = this.affectedTargets[i];
                int originalHealth = affectedTarget.targetUnitInitialHealth;
                int destinationHealth = affectedTarget.targetUnitFinalHealth;

                // Shown health moves in equal steps from initial to final. For example, going from
                // 100 to 60 at 0.5 gives 80, and the final hit lands exactly on the final value.
                int currentHealth = Mathf.RoundToInt(Mathf.Lerp(originalHealth, destinationHealth, damagePercent));

                // Targets without a matching game piece get no visual update.
                if (this.targetGamePieces.Length > i)
                {
                    GamePieceView gamePiece = this.targetGamePieces[i];

                    UnitView unit = gamePiece as UnitView;

                    // Targets that are units turn toward the attacker only on the first hit.
                    if (unit != null && numHitsCompleted == 1)
                    {
                        StartCoroutine(unit.FaceTowards(attackerView.associatedUnit.currentTile, 0.05f));
                    }
                    gamePiece.PlayDamagedAnim(currentHealth, this.isEffectiveAttack);
                }
            }
        }
        
        #endregion Animation Signal Handling
    }
}
