using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Runs one rule: every event must fire once, then all conditions must hold, then the actions
    /// run one after another as coroutines.
    /// </summary>
    public class Trigger : MonoBehaviour, ITrigger
    {
        /// <summary>
        /// Ready means Setup or Deactivate finished; Active means the events are listening.
        /// </summary>
        enum TriggerState
        {
            Ready,
            Active
        }

        public string triggerName { get; private set; }

        public string triggerType { get; private set; }

        public List<ITriggerEvent> events { get; private set; }

        public List<ITriggerValue> conditions { get; private set; }

        public List<ITriggerAction> actions { get; private set; }

        public ITriggerDataBankProvider dataBank { get; private set; }

        TriggerState currentState;
        /// <summary>
        /// Counts the distinct events fired in the current round; each event deactivates itself on
        /// firing, so one event cannot count twice.
        /// </summary>
        int eventsFired;

        /// <summary>
        /// Must run before Activate. Creates a new data bank each time, so calling it again drops
        /// all stored values.
        /// </summary>
        public void Setup(TriggerSetup setup)
        {
            triggerName = setup.triggerId;
            triggerType = setup.triggerType;

            dataBank = new TriggerDataBank();
            // These two names are reserved; an initial value with the same name throws from
            // AddValue.
            dataBank.AddValue("TRIGGER_ID", triggerName, true);
            dataBank.AddValue("TRIGGER_TYPE", triggerType, true);
            foreach(DataBankValue valuePair in setup.initialDatabankValues)
            {
                dataBank.AddValue(valuePair.name, valuePair.value, true);
            }

            events = new List<ITriggerEvent> ();
            foreach (ITriggerEvent triggerEvent in setup.events)
            {
                events.Add(triggerEvent);
                // Each element gets the same data bank so events, conditions and actions can pass
                // data to each other.
                triggerEvent.SetDataBank(dataBank);
            }

            conditions = new List<ITriggerValue>();
            foreach (ITriggerValue condition in setup.conditions)
            {
                conditions.Add(condition);
                condition.SetDataBank(dataBank);
            }

            actions = new List<ITriggerAction>();
            foreach (ITriggerAction action in setup.actions)
            {
                actions.Add(action);
                action.SetDataBank(dataBank);
            }

            currentState = TriggerState.Ready;
        }

        /// <summary>
        /// Throws unless Ready, so calling it twice without Deactivate fails.
        /// </summary>
        public void Activate()
        {
            if (currentState != TriggerState.Ready)
            {
                throw new Exception("Trigger not ready!");
            }

            ResetEvents();
            currentState = TriggerState.Active;
        }

        /// <summary>
        /// Re-arms every event and starts a new round from zero fired events.
        /// </summary>
        protected void ResetEvents()
        {
            for (int i = 0; i < events.Count; i++)
            {
                ITriggerEvent curTriggerEvent = events[i];
                curTriggerEvent.Activate(this);
            }
            eventsFired = 0;
        }

        /// <summary>
        /// Throws unless Active; actions already running as coroutines keep running.
        /// </summary>
        public void Deactivate()
        {
            if (currentState != TriggerState.Active)
            {
                throw new Exception("Trigger is not active.");
            }

            for (int i = 0; i < events.Count; ++i)
            {
                ITriggerEvent curTriggerEvent = events[i];
                curTriggerEvent.Deactivate();
            }

            currentState = TriggerState.Ready;
        }

        /// <summary>
        /// Called by an event when it fires. Temporary data is cleared before throwing, so a stray
        /// call also drops values from the round in progress.
        /// </summary>
        public void OnEventFired(ITriggerEvent eventFired)
        {
            if (currentState != TriggerState.Active)
            {
                dataBank.CleanData(false);
                throw new Exception("Trigger is not active!");
            }

            if (!events.Contains(eventFired))
            {
                dataBank.CleanData(false);
                throw new Exception("Event not in list of triggers!");
            }

            // Deactivating here stops this event from firing again until ResetEvents.
            eventFired.Deactivate();
            eventsFired += 1;

            Logger.Log(string.Format("[{0}] Event '{1}' successful.", triggerName, eventFired.GetType().Name),
                TriggerLoggerLevel.TriggerSystemVerbose);

            // All events have fired; check the conditions
            if (eventsFired == events.Count)
            {
                Logger.Log(string.Format("[{0}] Phase 1 (Events) complete.", triggerName), TriggerLoggerLevel.TriggerSystem);
                bool conditionCheck = CheckConditions();
                if (conditionCheck)
                {
                    Logger.Log(string.Format("[{0}] Phase 2 (Conditions) complete.", triggerName), TriggerLoggerLevel.TriggerSystem);
                    // Actions run asynchronously; ResetEvents below re-arms the events at once, so
                    // a new round can start while they run.
                    StartCoroutine(ExecuteAllActions());
                }
                else
                {
                    // A failed check drops the temporary values so the next round starts empty.
                    dataBank.CleanData(false);
                }
                // ExecuteAllActions may also call ResetEvents at its end, so a successful round
                // can re-arm the events twice.
                ResetEvents();
            }
        }

        /// <summary>
        /// Stops at the first false or non-boolean condition. No conditions count as passing.
        /// </summary>
        private bool CheckConditions()
        {
            if (conditions.Count == 0)
            {
                Logger.Log(string.Format("[{0}] No conditions to check.", triggerName),
                    TriggerLoggerLevel.TriggerSystemVerbose);
                return true;
            }
            else
            {
                for (int i = 0; i < conditions.Count; ++i)
                {
                    ITriggerValue curingValue = conditions[i];
                    // Only TriggerValue<bool> and its subclasses qualify; any other value type
                    // makes the whole check fail.
                    TriggerValue<bool> curBoolCond = curingValue as TriggerValue<bool>;
                    if (curBoolCond == null)
                    {
                        Logger.Error("Condition " + curingValue.GetType() + " is not a boolean trigger value!");
                        return false;
                    }

                    if (!curBoolCond.GetValue())
                    {
                        Logger.Log(string.Format("[{0}] Condition {1} failed ({2}).", triggerName, i, curBoolCond.GetType().FullName),
                            TriggerLoggerLevel.TriggerSystemVerbose);
                        return false;
                    }

                    Logger.Log(string.Format("[{0}] Condition {1} succeeded ({2}).", triggerName, i, curBoolCond.GetType().Name),
                            TriggerLoggerLevel.TriggerSystemVerbose);
                }

                return true;
            }
        }

        /// <summary>
        /// Each action must finish before the next starts; temporary data is cleared only after the
        /// last one.
        /// </summary>
        protected virtual IEnumerator ExecuteAllActions()
        {
            for (int i = 0; i < actions.Count; ++i)
            {
                ITriggerAction curAction = actions[i];
                Logger.Log(string.Format("[{0}] Executing action: '{1}'", triggerName, curAction.GetType().Name), TriggerLoggerLevel.TriggerSystemVerbose);
                // If an action throws, later actions do not run and temporary data is not cleared.
                yield return StartCoroutine(curAction.Execute());
            }

            if (eventsFired == 0)
            {
                dataBank.CleanData(false);
                if (currentState == TriggerState.Active)
                {
                    ResetEvents();
                }
            }

            Logger.Log("[" + triggerName + "] Phase 3 (Actions) complete.", TriggerLoggerLevel.TriggerSystem);
        }
    }
}
