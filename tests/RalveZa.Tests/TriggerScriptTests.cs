using System.Collections.Generic;
using Newtonsoft.Json;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Impl;
using RalveZa.TriggerSystem.Serialization;
using RalveZa.TriggerSystem.Serialization.Impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	/// <summary>Trigger scripts read from data, as TriggerDataLoader builds them for a trigger group.</summary>
	public class TriggerScriptTests
	{
		/// <summary>Serves one "/trigger/*" script from its JSON text, read as the data provider reads an item.</summary>
		class ScriptData : TriggerDataProvider
		{
			public string json;
			public override SwfTriggerCollectionVO GetItemData(string key)
			{
				// The key is ignored; whatever script is asked for, this one is returned.
				return JsonConvert.DeserializeObject<SwfTriggerCollectionVO>(json);
			}
		}

		class NoAnalytics : IAnalyticsService
		{
			/// <summary>
			/// The script sends analytics, so a service must be bound; here it records nothing.
			/// </summary>
			public void SetFilterEnabled(EAnalyticsRecordFilter filter, bool enabled) { }
			public void SendRecord(AnalyticsRecord analyticsRecord, EAnalyticsRecordFilter filter, bool forceSend) { }
		}

		/// <summary>Pressing "start_tutorial" starts the tutorial flow, but only the first time.</summary>
		const string StartTutorialScript = @"{
			'id': 'start_tutorial', 'type': 'global', 'sends_analytics': true,
			'triggers': [ {
				'name': 'first_press',
				'triggerEvents': [ { 'event': 'TriggerPressed', 'params': [ { 'value': 'start_tutorial' } ] } ],
				'triggerConditions': [ { 'func': 'EqualNumber', 'params': [
					{ 'func': 'GetCounter', 'params': [ { 'value': 'tutorial_starts' } ] }, { 'value': 0 } ] } ],
				'triggerActions': [
					{ 'action': 'IncreaseCounter', 'params': [ { 'value': 'tutorial_starts' } ] },
					{ 'action': 'SetFtueState', 'params': [ { 'value': true } ] } ]
			} ]
		}";

		static CrossContextInjectionBinder CreateBinder()
		{
			var binder = new CrossContextInjectionBinder();
			// The loader and the trigger pieces resolve their dependencies through the binder
			// under this name.
			binder.Bind<ICrossContextInjectionBinder>().ToValue(binder).ToName(GameSceneInjection.INJECTION_BINDER);
			binder.Bind<ITriggerValueCreator>().To<TriggerValueCreator>();
			binder.Bind<ITriggerEventCreator>().To<TriggerEventCreator>();
			binder.Bind<ITriggerActionCreator>().To<TriggerActionCreator>();
			binder.Bind<IAnalyticsService>().To<NoAnalytics>().ToSingleton();
			// A singleton, so the test dispatches on the same instance the trigger's event listens
			// to.
			binder.Bind<UITriggerPressedSignal>().ToSingleton();
			return binder;
		}

		[Fact]
		public void AScriptsActionRunsWhenItsSignalIsDispatchedAndItsConditionHolds()
		{
			EngineLoop.Reset();
			CrossContextInjectionBinder binder = CreateBinder();
			var loader = new TriggerDataLoader
			{
				injectionBinder = binder,
				triggerValueCreator = binder.GetInstance<ITriggerValueCreator>(),
				eventCreator = binder.GetInstance<ITriggerEventCreator>(),
				actionCreator = binder.GetInstance<ITriggerActionCreator>(),
				triggerCollectionData = new ScriptData { json = StartTutorialScript }
			};
			loader.Init(new GameObject("triggerContainer"), new GameObject("actionsContainer"),
				new List<TriggerScriptInfo> { new TriggerScriptInfo("start_tutorial") });
			ITriggerService triggerService = new TriggerService();
			triggerService.Init();
			triggerService.AddTriggerGroup("GLOBAL_TRIGGERS", new TriggerGroup("GLOBAL_TRIGGERS", loader));
			triggerService.ActivateTriggers("GLOBAL_TRIGGERS");
			UITriggerPressedSignal pressed = binder.GetInstance<UITriggerPressedSignal>();
			// The flag is static and outlives a test, so it is reset before the first press.
			Ftue.isFtueFlow = false;

			// "shop" does not match the event's parameter, so no trigger fires.
			pressed.Dispatch("shop");
			// The actions are given frames to run before the flag is checked.
			EngineLoop.RunFrames(3);
			Assert.False(Ftue.isFtueFlow);

			pressed.Dispatch("start_tutorial");
			EngineLoop.RunFrames(3);
			Assert.True(Ftue.isFtueFlow);

			// The counter is 1 now, so the condition fails and the action does not run again.
			Ftue.isFtueFlow = false;
			pressed.Dispatch("start_tutorial");
			EngineLoop.RunFrames(3);
			Assert.False(Ftue.isFtueFlow);

			triggerService.RemoveTriggerGroup("GLOBAL_TRIGGERS");
		}

		/// <summary>A trigger whose group is turned off while its actions run is not re-armed when they end.</summary>
		[Fact]
		public void ATriggerTurnedOffWhileItsActionsRunStaysOff()
		{
			EngineLoop.Reset();
			CrossContextInjectionBinder binder = CreateBinder();
			const string script = @"{ 'id': 'wait', 'type': 'global', 'triggers': [ { 'name': 'wait_on_press',
				'triggerEvents': [ { 'event': 'TriggerPressed', 'params': [ { 'value': 'wait' } ] } ],
				'triggerConditions': [], 'triggerActions': [ { 'action': 'WaitXSeconds', 'params': [ { 'value': 1 } ] } ] } ] }";
			var loader = new TriggerDataLoader
			{
				injectionBinder = binder,
				triggerValueCreator = binder.GetInstance<ITriggerValueCreator>(),
				eventCreator = binder.GetInstance<ITriggerEventCreator>(),
				actionCreator = binder.GetInstance<ITriggerActionCreator>(),
				triggerCollectionData = new ScriptData { json = script }
			};
			loader.Init(new GameObject("triggerContainer"), new GameObject("actionsContainer"),
				new List<TriggerScriptInfo> { new TriggerScriptInfo("wait") });
			ITriggerService triggerService = new TriggerService();
			triggerService.Init();
			triggerService.AddTriggerGroup("GLOBAL_TRIGGERS", new TriggerGroup("GLOBAL_TRIGGERS", loader));
			triggerService.ActivateTriggers("GLOBAL_TRIGGERS");
			UITriggerPressedSignal pressed = binder.GetInstance<UITriggerPressedSignal>();

			pressed.Dispatch("wait");
			// The group is turned off while WaitXSeconds, waiting 1 second, is still running.
			triggerService.DeactivateTriggers("GLOBAL_TRIGGERS");
			EngineLoop.RunFrames(60);

			// The press reaches no trigger now, so it does not throw.
			pressed.Dispatch("wait");
			triggerService.RemoveTriggerGroup("GLOBAL_TRIGGERS");
		}

		[Theory]
		// Equality: numbers compare as floats, strings exactly.
		[InlineData("{ 'func': 'EqualNumber', 'params': [ { 'value': 3 }, { 'value': 3.0 } ] }", true)]
		[InlineData("{ 'func': 'EqualString', 'params': [ { 'value': 'ftue' }, { 'value': 'FTUE' } ] }", false)]
		[InlineData("{ 'func': 'EqualBool', 'params': [ { 'value': false }, { 'value': false } ] }", true)]
		// Comparison is strict.
		[InlineData("{ 'func': 'GreaterThan', 'params': [ { 'value': 2 }, { 'value': 2 } ] }", false)]
		[InlineData("{ 'func': 'LessThan', 'params': [ { 'value': 1.5 }, { 'value': 2 } ] }", true)]
		// Negation.
		[InlineData("{ 'func': 'NotBool', 'params': [ { 'value': false } ] }", true)]
		[InlineData("{ 'func': 'NotEqualBool', 'params': [ { 'value': true }, { 'value': true } ] }", false)]
		[InlineData("{ 'func': 'NotEqualString', 'params': [ { 'value': 'a' }, { 'value': 'b' } ] }", true)]
		public void AnOperatorFromDataFollowsItsFamilysRule(string condition, bool expected)
		{
			// A fresh binder per case, so the inline cases share no creator.
			ITriggerValueCreator valueCreator = CreateBinder().GetInstance<ITriggerValueCreator>();
			// The creator is initialised before any value is created.
			valueCreator.Init();

			ITriggerValue value = valueCreator.CreateValue(JsonConvert.DeserializeObject<TriggerValueVO>(condition));

			Assert.Equal(expected, value.value);
		}
	}
}
