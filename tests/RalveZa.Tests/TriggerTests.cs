using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class TriggerTests
	{
		/// <summary>An event that fires when the test says so.</summary>
		class TestEvent : ITriggerEvent
		{
			ITrigger trigger;
			public void Activate(ITrigger trigger) { this.trigger = trigger; }
			public void Deactivate() { trigger = null; }
			public void SetDataBank(ITriggerDataBankProvider triggerDataBank) { }
			public void Fire() { trigger?.OnEventFired(this); }
		}

		/// <summary>An action that counts its runs and reads the trigger's id from the data bank.</summary>
		class CountAction : TriggerAction
		{
			public int runs;
			public string triggerId;
			public override IEnumerator Execute()
			{
				triggerId = dataBank.GetValue<string>("TRIGGER_ID");
				yield return null;
				runs++;
			}
		}

		class OneTriggerLoader : ITriggerDataLoader
		{
			public ITrigger trigger;
			public void Init(GameObject triggerContainer, GameObject actionContainer, List<TriggerScriptInfo> triggerIds) { }
			public List<ITrigger> LoadTriggers() { return new List<ITrigger> { trigger }; }
		}

		[Fact]
		public void AnActivatedGroupRunsATriggersActionWhenItsEventFires()
		{
			EngineLoop.Reset();
			GameObject container = new GameObject("triggers");
			Trigger trigger = container.AddComponent<Trigger>();
			CountAction action = container.AddComponent<CountAction>();
			action.Init(new List<ITriggerValue>());
			TestEvent triggerEvent = new TestEvent();

			TriggerSetup setup = new TriggerSetup("tutorial_1", "GLOBAL", new List<DataBankValue>());
			setup.events.Add(triggerEvent);
			setup.actions.Add(action);
			trigger.Setup(setup);

			TriggerGroup group = new TriggerGroup("GLOBAL_TRIGGERS", new OneTriggerLoader { trigger = trigger });

			triggerEvent.Fire();
			EngineLoop.RunFrames(2);
			Assert.Equal(0, action.runs);

			group.ActivateTriggers();
			triggerEvent.Fire();
			EngineLoop.RunFrames(2);

			Assert.Equal(1, action.runs);
			Assert.Equal("tutorial_1", action.triggerId);
		}
	}
}
