using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;
using UnityEngine;

namespace RalveZa.TriggerSystem.Serialization.Impl
{
	/// <summary>
	/// Builds trigger actions from data by looking up types that carry TriggerActionAttribute.
	/// Actions are MonoBehaviours, so each is added as a component of the action container.
	/// </summary>
	public class TriggerActionCreator : ITriggerActionCreator
	{
		[Inject( GameSceneInjection.INJECTION_BINDER )]
		public ICrossContextInjectionBinder injectionBinder { get; set; }
		[Inject]
		public ITriggerValueCreator triggerValueCreator { get; set; }

		static Dictionary<string, Type> allActionTypes;

		/// <summary>
		/// The lookup table is static and is filled only on the first call, so later calls only
		/// reinitialize the value creator. Registered types that are not action components are
		/// left out with an error.
		/// </summary>
		public void Init() {
			triggerValueCreator.Init();

			if ( allActionTypes == null ) {
				allActionTypes = new Dictionary<string, Type>();

				List<Type> allTypes = AttributeUtil.GetTypesByAttribute<TriggerActionAttribute>();
				foreach ( Type actionType in allTypes ) {
					var attr = AttributeUtil.GetAttribute<TriggerActionAttribute>( actionType );
					if ( !typeof( TriggerAction ).IsAssignableFrom( actionType ) || actionType.IsAbstract ) {
						Logger.Error( actionType.Name + " is registered as trigger action '" + attr.id + "' but is not a TriggerAction." );
						continue;
					}
					// Indexer assignment means a repeated attribute id keeps the last type found,
					// without an error.
					allActionTypes[attr.id] = actionType;
				}
			}
		}

		/// <summary>
		/// Adds the action to the container, injects it and gives it its built parameter values.
		/// An unknown action id throws.
		/// </summary>
		public ITriggerAction CreateAction( TriggerActionVO actionVo, GameObject actionContainer ) {
			Type actionType;
			if ( allActionTypes.TryGetValue( actionVo.action, out actionType ) ) {
				var triggerAction = (TriggerAction)actionContainer.AddComponent( actionType );
				injectionBinder.injector.Inject( triggerAction );

				triggerAction.Init( triggerValueCreator.CreateValues( actionVo.@params ) );
				return triggerAction;
			}

			throw new Exception( "Could not find TriggerAction for '" + actionVo.action + "'" );
		}
	}
}
