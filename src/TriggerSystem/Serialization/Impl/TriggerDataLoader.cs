/*
 * Builds runtime triggers from script data. Init prepares the event and action creators and stores
 * the target GameObjects and the script list. LoadTriggers then turns each script's trigger
 * records into SwfTrigger components. For each record, events, boolean conditions and actions are
 * built from their value objects and gathered in a TriggerSetup, which the new component receives
 * after injection. Init must precede LoadTriggers, because the containers and the list are only
 * set there.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Impl;
using UnityEngine;

namespace RalveZa.TriggerSystem.Serialization.Impl
{
	public class TriggerDataLoader : ITriggerDataLoader
	{
		[Inject( GameSceneInjection.INJECTION_BINDER )]
		public ICrossContextInjectionBinder injectionBinder { get; set; }
		[Inject]
		public ITriggerValueCreator triggerValueCreator { get; set; }
		[Inject]
		public ITriggerDataProvider triggerCollectionData { get; set; }
		[Inject]
		public ITriggerEventCreator eventCreator { get; set; }
		[Inject]
		public ITriggerActionCreator actionCreator { get; set; }

		GameObject							m_actionContainer;
		List<TriggerScriptInfo>				triggersToLoad;

		GameObject							m_triggerContainer;


		public void Init( GameObject triggerContainer, GameObject actionContainer, List<TriggerScriptInfo> triggerIds ) {
			// The event creator builds its attribute-based id lookup here, and CreateEvent depends
			// on that lookup.
			eventCreator.Init();
			actionCreator.Init();

			m_triggerContainer = triggerContainer;
			m_actionContainer = actionContainer;
			triggersToLoad = triggerIds;
		}

		public List<ITrigger> LoadTriggers() {
			var newTriggers = new List<ITrigger>();

			// Destroy previous game object containers' components
			GameObjectUtil.DestroyAllComponents( m_actionContainer.transform );
			GameObjectUtil.DestroyAllComponents( m_triggerContainer.transform );

			// Iterate trigers to load
			foreach ( var triggerData in triggersToLoad ) {
				// A script entry with no id is logged and skipped. A null event, condition or
				// action record further down aborts the whole load with an exception instead.
				if ( triggerData.triggerScriptId == null ) {
					Logger.Warn( "TriggerInfo with no trigger to load. Ignoring." );
					continue;
				}

				// Get trigger vos
				SwfTriggerCollectionVO collectionData = triggerCollectionData.GetItemData( triggerData.triggerScriptId );
				List<TriggerVO> triggers = collectionData.triggers;
				Logger.Log("Loading '" + triggerData.triggerScriptId + "' triggers.", TriggerLoggerLevel.TriggerSystem);

				// Iterate trigger vos to generate actual triggers
				for ( int i = 0; i < triggers.Count; i++ ) {
					TriggerVO triggerVo = triggers[i];
					// Listener ids join the script id and the trigger name, e.g. script 'intro'
					// with trigger 'start' gives 'intro::start'.
					string listenerId = string.Format( "{0}::{1}", triggerData.triggerScriptId, triggerVo.name );

					// Each trigger gets its own setup, carrying the script's type and initial
					// databank values.
					var triggerSetup = new TriggerSetup(listenerId, collectionData.type, triggerData.initialDatabankValues);

					// Iterate trigger events from vo to generate new events list
					for ( int j = 0; j < triggerVo.triggerEvents.Count; j++ ) {
						TriggerEventVO eventVo = triggerVo.triggerEvents[j];
						if ( eventVo == null ) {
							throw new System.Exception( "Missing TriggerEventVO." );
						}

						ITriggerEvent newEvent = eventCreator.CreateEvent( eventVo );
						if ( newEvent == null ) {
							throw new System.Exception("Could not create trigger event from VO.");
						}

						triggerSetup.events.Add( newEvent );
					}

					// Iterate trigger conditions from vo to generate new conditions list
					for ( int j = 0; j < triggerVo.triggerConditions.Count; j++ ) {
						TriggerValueVO conditionVo = triggerVo.triggerConditions[j];
						if ( conditionVo == null ) {
							throw new System.Exception( "Missing TriggerConditionVO." );
						}

						// create value from vo
						ITriggerValue newCondition = triggerValueCreator.CreateValue( conditionVo );
					

						// Only TriggerValue<bool> instances pass. Any other result aborts the
						// load, and the message names the VO's func.
						if ( !(newCondition is TriggerValue<bool> ) ) {
							throw new System.Exception( conditionVo.func + " is not a bool" );  
						}

						if ( newCondition == null ) {
							throw new System.Exception( "Could not create trigger condition from VO." );
						}

						// add condition
						triggerSetup.conditions.Add( newCondition );
					}


					// Iterate trigger actions from vo to generate new actions list
					for ( int k = 0; k < triggerVo.triggerActions.Count; k++ ) {
						TriggerActionVO actionVo = triggerVo.triggerActions[k];
						if ( actionVo == null ) {
							throw new System.Exception( "Missing TriggerActionVO." );
						}

						// create action from vo
						ITriggerAction newAction = actionCreator.CreateAction( actionVo, m_actionContainer );
						if ( newAction == null ) {
							throw new System.Exception( "Could not create trigger action from VO." );
						}

						// add action
						triggerSetup.actions.Add( newAction );
					}

					// All script data has been loaded. Create a new trigger for it
					SwfTrigger newTrigger = m_triggerContainer.AddComponent<SwfTrigger>();
					newTrigger.Init(collectionData.sends_analytics);
					injectionBinder.injector.Inject( newTrigger );
					newTrigger.type = TriggerType.GetTriggerTypeById( triggerSetup.triggerType );
					newTrigger.Setup( triggerSetup );
					newTriggers.Add( newTrigger );
				} // each coin script trigger
			} // each trigger script to load

			return newTriggers;
		}
	}
}
