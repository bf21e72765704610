using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Indexed parameter list for an action or value. A null list is allowed until a value is read.
    /// </summary>
    public class TriggerValueCollection
    {
        protected readonly List<ITriggerValue> parameters;

        public TriggerValueCollection(List<ITriggerValue> paramList)
        {
            // Keeps the caller's list, so later changes to that list show up here.
            this.parameters = paramList;
        }

        public void SetDataBank(ITriggerDataBankProvider triggerDataBank)
        {
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    ITriggerValue curParam = parameters[i];
                    // Null entries are skipped here and read as default(T).
                    if (curParam != null)
                    {
                        curParam.SetDataBank(triggerDataBank);
                    }
                }
            }
        }

        public T GetParamValue<T>(int index)
        {
            if (parameters == null)
            {
                throw new System.Exception("Event parameters are null!");
            }

            if (index < 0)
            {
                throw new System.IndexOutOfRangeException("Index cannot be < 0");
            }
            else if (index >= parameters.Count)
            {
                throw new System.IndexOutOfRangeException("Index out of range: " + index + " >= " + parameters.Count);
            }

            ITriggerValue triggerVal = parameters[index];
            if (triggerVal == null)
            {
                return default(T);
            }

            try
            {
                var paramValue = triggerVal.value;
                // An int is boxed as int, so casting it straight to float would throw; it is
                // widened first, for example 3 becomes 3.0f.
                if (paramValue is int && typeof(T) == typeof(float))
                {
                    int val = (int)paramValue;
                    float convertedValue = val;
                    return (T)(object)convertedValue;
                }
                else
                {
                    return (T)triggerVal.value;
                }
            }
            catch (System.InvalidCastException)
            {
                // Reads value a second time only to report its real type.
                Logger.Error("Attempting to cast to " + typeof(T).Name + " but value is actually "
                    + parameters[index].value.GetType().Name);
                throw;
            }
            catch (Exception e)
            {
                Logger.Error("Error while attempting to grab param " + index + "(" + typeof(T).Name + "): " + e.Message);
                throw;
            }
        }
    }
}
