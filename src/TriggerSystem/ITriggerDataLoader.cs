/*
 * Builds triggers: Init receives GameObject containers for triggers and actions plus the list of
 * script infos, and LoadTriggers returns the resulting ITrigger list.
 */
using UnityEngine;
using System.Collections.Generic;

using RalveZa.TriggerSystem.Impl;
using RalveZa.TriggerSystem.Serialization;

namespace RalveZa.TriggerSystem
{
	public interface ITriggerDataLoader
	{
		void Init(GameObject triggerContainer, GameObject actionContainer, List<TriggerScriptInfo> triggerIds);

		List<ITrigger> LoadTriggers();
	}
}
