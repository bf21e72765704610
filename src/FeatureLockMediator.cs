/*
 * Shows a feature button as locked, unlocked or acknowledged, based on two inventory items. After
 * config is ready it waits a frame, sets the unlock level from experience data for the target
 * object's tag, shows the locked state, and requests both inventory categories. Each response
 * reruns ProcessStateChange, where an acknowledged tag wins over an unlock tag. Tapping the
 * button, once the acknowledgement item has arrived, records the tag locally and sends an update
 * request.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class FeatureLockMediator : ListenerMediator
    {
        [Inject]
        public FeatureLockView view { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

        [Inject]
        public INetworkService networkService { get; set; }

        [Inject]
        public IKeyedGameDataProvider<ExperienceVO> experienceData { get; set; }

        /// <summary>
        /// This is found in PostInit, and the inventory requests are only made once it exists.
        /// </summary>
        private TurboButtonStates targetObjectStates;
        /// <summary>
        /// First item of the acknowledgement category. It stays null until a successful response
        /// arrives.
        /// </summary>
        private ItemVO featureAcknowledgedItem = null;
        /// <summary>
        /// First item of the feature-unlock category. It stays null until a successful response
        /// arrives.
        /// </summary>
        private ItemVO featureUnlockItem = null;

        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            RegisterListener(view.featureLockInput.inputClickSignal, OnFeatureAcknowledged);
        }

        protected override void OnConfigReady()
        {
            base.OnConfigReady();

            StartCoroutine(PostInit());
        }

        private IEnumerator PostInit()
        {
            yield return null;

            // Same fallback as FeatureLockView.Awake: with no target set, the mediator's own
            // object is the one locked.
            if (view.targetObject == null)
            {
                view.targetObject = gameObject;
            }

            targetObjectStates = view.targetObject.GetComponent<TurboButtonStates>();
            if (targetObjectStates == null)
            {
                Logger.Error("Feature lock view target object does not have TurboButtonStates component");
                yield break;
            }

            //determine the unlock level from experience data
            targetObjectStates.unlockLevel = ExperienceDataProvider.LevelForFeatureUnlock(view.targetObject.tag, experienceData.GetData()).ToString();

            // The button starts locked until a response proves otherwise. With skipFeatureLocks
            // set, SetObjectState shows it unlocked instead.
            SetObjectState(TurboButtonStates.ButtonState.Locked, FeatureLockState.Locked);

            // Either response may arrive first, and each reruns ProcessStateChange. Tracing both
            // orders gives the same final state.
            inventoryService.RequestInventory(InventoryCategory.FEATURES, OnFeatureUnlockRetrieved, false);
            inventoryService.RequestInventory(InventoryCategory.FEATURE_ACKNOWLEDGEMENT, OnFeatureAcknowledgedRetrieved, false);
        }

        private void OnFeatureUnlockRetrieved(List<ItemVO> featureUnlockItems, bool success)
        {
            // Only the first returned item is used. A failed or empty result leaves
            // featureUnlockItem null, so this category cannot unlock the button.
            if (!success || featureUnlockItems == null || featureUnlockItems.Count == 0)
            {
                Logger.Error("Feature unlock item retrieval failed");
                return;
            }

            featureUnlockItem = featureUnlockItems[0];
            Logger.Log("Feature unlock item retrieved", GameLoggerLevel.FEATURE_UNLOCK);
            ProcessStateChange();
        }

        /// <summary>
        /// This runs on every tap. If the tag is already acknowledged, it does nothing. Otherwise
        /// it sets the button to Normal and adds the tag to the cached item, so later taps and
        /// ProcessStateChange see it.
        /// </summary>
        private void OnFeatureAcknowledged(InputDetectable input)
        {
            if (featureAcknowledgedItem == null)
            {
                Logger.Error("Feature acknowledged item retrieval failed");
                return;
            }

            foreach (string tag in featureAcknowledgedItem.tag_ids)
            {
                if (view.targetObject.tag.Equals(tag))
                {
                    Logger.Log("Feature acknowledged item tag matched: " + tag, GameLoggerLevel.FEATURE_UNLOCK);
                    return;
                }
            }

            SetObjectState(TurboButtonStates.ButtonState.Normal, FeatureLockState.Aknowledged);

            featureAcknowledgedItem.tag_ids.Add(view.targetObject.tag);
            // The request carries only the new tag, and its response is not read here.
            UpdateItemRequestVO vo = new UpdateItemRequestVO(featureAcknowledgedItem.item_id, string.Empty, null, new List<string> { view.targetObject.tag });
            networkService.ExecuteRequest<ItemResponseVO>(vo);
        }

        private void OnFeatureAcknowledgedRetrieved(List<ItemVO> featureAcknowledgedItems, bool success)
        {
            if (!success || featureAcknowledgedItems == null || featureAcknowledgedItems.Count == 0)
            {
                Logger.Error("Feature acknowledged item retrieval failed");
                return;
            }

            featureAcknowledgedItem = featureAcknowledgedItems[0];
            Logger.Log("Feature acknowledge item retrieved", GameLoggerLevel.FEATURE_UNLOCK);
            ProcessStateChange();
        }

        /// <summary>
        /// Acknowledgement is checked first, so a tag found in both lists shows Normal rather than
        /// Unlocked. A tag found in neither list leaves the current state unchanged.
        /// </summary>
        private void ProcessStateChange()
        {
            if (featureAcknowledgedItem != null)
            {
                foreach (string tag in featureAcknowledgedItem.tag_ids)
                {
                    if (view.targetObject.tag.Equals(tag))
                    {
                        Logger.Log("Feature acknowledged item tag matched: " + tag, GameLoggerLevel.FEATURE_UNLOCK);
                        SetObjectState(TurboButtonStates.ButtonState.Normal, FeatureLockState.Aknowledged);
                        return;
                    }
                }
            }

            if (featureUnlockItem != null)
            {
                foreach (string tag in featureUnlockItem.tag_ids)
                {
                    if (view.targetObject.tag.Equals(tag))
                    {
                        Logger.Log("Feature unlock item tag matched: " + tag, GameLoggerLevel.FEATURE_UNLOCK);
                        SetObjectState(TurboButtonStates.ButtonState.Unlocked, FeatureLockState.Unlocked);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The view's listener hears the lock state before the button changes. skipFeatureLocks
        /// turns only Locked into Unlocked on the button, while the listener still receives Locked.
        /// </summary>
        private void SetObjectState(TurboButtonStates.ButtonState state, FeatureLockState lockState)
        {
            if (view.OnStateChange != null)
            {
                view.OnStateChange(lockState);
            }

            if (GameProperties.skipFeatureLocks && state == TurboButtonStates.ButtonState.Locked)
            {
                targetObjectStates.SetState(TurboButtonStates.ButtonState.Unlocked);
            }
            else
            {
                targetObjectStates.SetState(state);
            }
        }
    }
}
