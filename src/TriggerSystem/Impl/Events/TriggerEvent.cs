using System.Collections.Generic;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Base of the trigger events: wraps one game signal (the one named by the subclass's
	/// TriggerEventAttribute) and the event's parameter values. While active it listens to the
	/// signal; on each dispatch the subclass checks the dispatched values against its parameters,
	/// stores what later conditions and actions read in the data bank, and a match fires the
	/// trigger. Init must run before SetDataBank, which uses eventParameters.
	/// </summary>
	public abstract class TriggerEvent : ITriggerEvent, ITriggerElement
	{
		protected ITriggerDataBankProvider dataBank;
		protected TriggerValueCollection eventParameters;
		protected BaseSignal signal;

		List<ITriggerValue> parameterList;
		ITrigger listeningTrigger;

		public virtual void Init(BaseSignal signal, List<ITriggerValue> paramList)
		{
			this.signal = signal;
			parameterList = paramList;
			eventParameters = new TriggerValueCollection(paramList);
		}

		/// <summary>
		/// Throws on null and passes the bank on to every parameter value.
		/// </summary>
		public void SetDataBank(ITriggerDataBankProvider triggerDataBank)
		{
			if (triggerDataBank == null)
			{
				throw new System.NullReferenceException("Data bank cannot be null");
			}

			dataBank = triggerDataBank;
			eventParameters.SetDataBank(dataBank);
		}

		/// <summary>
		/// Starts listening for the trigger. A trigger re-arms its events after every round, so
		/// this may come while the event is already listening; the listener is never added twice.
		/// </summary>
		public void Activate(ITrigger trigger)
		{
			if (signal == null)
			{
				throw new System.Exception(GetType().Name + " has no signal to listen to.");
			}

			signal.RemoveListener(OnSignalDispatched);
			listeningTrigger = trigger;
			signal.AddListener(OnSignalDispatched);
		}

		public void Deactivate()
		{
			if (signal != null)
			{
				signal.RemoveListener(OnSignalDispatched);
			}
			listeningTrigger = null;
		}

		/// <summary>
		/// Returns whether this dispatch fires the event. The values are the dispatched ones, in
		/// the signal's order.
		/// </summary>
		protected abstract bool OnSignal(object[] signalValues);

		private void OnSignalDispatched(IBaseSignal dispatchedSignal, object[] signalValues)
		{
			ITrigger trigger = listeningTrigger;
			if (trigger == null)
			{
				return;
			}

			if (OnSignal(signalValues))
			{
				Logger.Log(string.Format("[{0}] Event '{1}' fired.", trigger.triggerName, GetType().Name),
					TriggerLoggerLevel.TriggerSystemVerbose);
				trigger.OnEventFired(this);
			}
		}

		/// <summary>
		/// Logs which event and index failed, then rethrows the original exception.
		/// </summary>
		protected T GetParamValue<T>(int index)
		{
			try
			{
				return eventParameters.GetParamValue<T>(index);
			}
			catch (System.Exception)
			{
				Logger.Error("Could not get parameter " + index + " in '" + this.GetType().Name + "'");
				throw;
			}
		}

		/// <summary>
		/// Whether the data gave a non-null value at the index; an optional filter that is left out
		/// or null lets every dispatch through.
		/// </summary>
		protected bool HasParam(int index)
		{
			if (parameterList == null || index >= parameterList.Count || parameterList[index] == null)
			{
				return false;
			}

			return parameterList[index].value != null;
		}

		/// <summary>
		/// Stores a value of this round: it is cleared when the round's actions have run or its
		/// conditions failed.
		/// </summary>
		protected void SetRoundValue(string name, object value)
		{
			dataBank.SetValue(name, value, false);
		}
	}
}
