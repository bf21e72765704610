/*
 * Factory that builds an ITriggerAction from a serialized TriggerActionVO and an action container
 * GameObject.
 */
using UnityEngine;

namespace RalveZa.TriggerSystem.Serialization
{
	public interface ITriggerActionCreator
	{
		void Init();

		ITriggerAction CreateAction(TriggerActionVO action, GameObject actionContainer);
	}
}
