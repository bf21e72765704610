/*
 * Holds what a trigger is configured with: its id, its type and its starting data-bank values,
 * along with lists of events, conditions and actions.
 */
using System.Collections.Generic;

namespace RalveZa.TriggerSystem
{
	public class TriggerSetup
	{
		public string triggerId { get; private set; }
		public string triggerType { get; private set; }
		public List<DataBankValue> initialDatabankValues { get; private set; }
		public List<ITriggerEvent> events { get; private set; }
		public List<ITriggerValue> conditions { get; private set; }
		public List<ITriggerAction> actions { get; private set; }


		/// <summary>
		/// Only id, type and initial values are passed in, and that list is kept as the same
		/// reference. The events, conditions and actions lists start empty, so callers fill them
		/// through the getters.
		/// </summary>
		public TriggerSetup(string triggerId, string triggerType, List<DataBankValue> initialDataBankValues)
		{
			this.triggerId				= triggerId;
			this.triggerType			= triggerType;
			this.initialDatabankValues	= initialDataBankValues;

			events		= new List<ITriggerEvent>();
			conditions	= new List<ITriggerValue>();
			actions		= new List<ITriggerAction>();
		}
	}
}
