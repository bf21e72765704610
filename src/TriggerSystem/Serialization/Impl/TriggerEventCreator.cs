/*
 * Creates trigger events by id. Init scans once per process for types marked with
 * TriggerEventAttribute and records, for each id, the event type and the signal type it listens
 * to. CreateEvent then fetches that signal from the cross-context binder, instantiates and injects
 * the event, and initializes it with the signal and its built parameter values.
 */
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl.Events;

namespace RalveZa.TriggerSystem.Serialization.Impl
{
	public class TriggerEventCreator : ITriggerEventCreator
	{
		[Inject( GameSceneInjection.INJECTION_BINDER )]
		public ICrossContextInjectionBinder injectionBinder { get; set; }
		[Inject]
		public ITriggerValueCreator triggerValueCreator { get; set; }

		static Dictionary<string, Type> allEventTypes;
		static Dictionary<string, Type> eventToSignalMap;

		public void Init() {
			triggerValueCreator.Init();

			// The maps are static, so only the first Init across all instances scans. Later calls
			// reuse the maps, and CreateEvent before any Init finds them null.
			if ( allEventTypes == null ) {
				allEventTypes = new Dictionary<string, Type>();
				eventToSignalMap = new Dictionary<string, Type>();

				List<Type> allTypes = AttributeUtil.GetTypesByAttribute<TriggerEventAttribute>();
				foreach ( Type eventType in allTypes ) {
					var attr = AttributeUtil.GetAttribute<TriggerEventAttribute>( eventType );
					// If two types share an attribute id, the later one overwrites the earlier
					// entry without an error.
					allEventTypes[attr.id] = eventType;
					eventToSignalMap[attr.id] = attr.signalType;
				}
			}
		}



		public ITriggerEvent CreateEvent( TriggerEventVO eventVo ) {
			if ( allEventTypes.ContainsKey( eventVo.@event ) == true ) {
				Type signalType = eventToSignalMap[eventVo.@event];
				BaseSignal signal = injectionBinder.GetInstance( signalType ) as BaseSignal;

				var triggerEvent = (TriggerEvent)Activator.CreateInstance( allEventTypes[eventVo.@event] );
				injectionBinder.injector.Inject(triggerEvent);

				triggerEvent.Init( signal, triggerValueCreator.CreateValues(eventVo.@params) );
				return triggerEvent;
			}

			throw new Exception( "Could not find TriggerEvent for '" + eventVo.@event + "'" );
		}
	}
}
