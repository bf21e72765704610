/*
 * Sets up and activates the global trigger group. Execute initialises the trigger service and
 * builds a trigger.data object under the main context view, with separate containers for triggers
 * and actions. It turns each GLOBAL trigger id into a TriggerScriptInfo and hands the containers
 * and list to the loader. The loader is wrapped in a group, which is registered and activated;
 * there is no Retain, so the command ends when Execute returns.
 */
using RalveZa.TriggerSystem;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Impl;
using UnityEngine;
using System;

namespace RalveZa
{
	////////////////////////////////////////////////////////////////////////
    public class LoadGlobalTriggersCommand : strange.extensions.command.impl.Command
    {
        public LoadGlobalTriggersCommand() : base()
		{
		}

        #region Properties
		[Inject(GameSceneInjection.MAIN_CONTEXT_VIEW)]
		public GameObject mainContextView {get; set;}

		[Inject]
		public ITriggerService triggerService {get; set;}

		[Inject]
		public ITriggerDataLoader triggerDataLoader {get; set;}
		
		[Inject]
		public ITriggerDataProvider triggerDataProvider {get; set;}
		#endregion
		
		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadGlobalTriggersCommand");

			triggerService.Init();

			GameObject data = mainContextView.AddChild(new GameObject("trigger.data")).gameObject;

			GameObject triggerContainer = data.AddChild(new GameObject("triggerContainer")).gameObject;
			GameObject actionContainer = data.AddChild(new GameObject("actionsContainer")).gameObject;

			List<TriggerScriptInfo> triggerInfoList =
				triggerDataProvider.GetTriggersOfType(TriggerType.GLOBAL).ConvertAll(new Converter<string, TriggerScriptInfo>((triggerId) =>
				{
					return new TriggerScriptInfo(triggerId);
				}));
				
			triggerDataLoader.Init(triggerContainer, actionContainer, triggerInfoList);

			// The group is built with the name MATCH_TRIGGERS but registered under
			// GLOBAL_TRIGGERS; ActivateTriggers below looks it up by the registration key.
			ITriggerGroup triggerGroup = new TriggerGroup("MATCH_TRIGGERS", triggerDataLoader);
			
			triggerService.AddTriggerGroup("GLOBAL_TRIGGERS", triggerGroup);
			triggerService.ActivateTriggers("GLOBAL_TRIGGERS");
		}
		#endregion
    }
}
