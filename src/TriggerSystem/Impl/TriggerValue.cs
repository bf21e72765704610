using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Basic value that returns its stored primitive; subclasses override GetValue to compute from
    /// parameters.
    /// </summary>
    public class TriggerValue<T> : ITriggerElement, ITriggerValue
    {
        protected ITriggerDataBankProvider dataBank;
        protected TriggerValueCollection valueParameters;
        protected object valueValue;

        /// <summary>
        /// Must run before SetDataBank, which uses valueParameters.
        /// </summary>
        public virtual void Init(List<ITriggerValue> paramValues, object primitiveValue)
        {
            valueParameters = new TriggerValueCollection(paramValues);
            valueValue = primitiveValue;
        }

        public void SetDataBank(ITriggerDataBankProvider triggerDataBank)
        {
            if (triggerDataBank == null)
            {
                throw new System.NullReferenceException("Data bank cannot be null");
            }

            dataBank = triggerDataBank;
            valueParameters.SetDataBank(dataBank);
        }

        public object value
        {
            get
            {
                return GetValue();
            }
        }

        public virtual T GetValue()
        {
            try
            {
                // A null stored value casts to null for reference types; for value types the
                // general catch below returns default(T).
                return (T)valueValue;
            }
            catch (System.InvalidCastException)
            {
                // Logs the type mismatch; callers then see default(T), for example false for a
                // bool condition.
                Logger.Error("Attempted to cast to " + typeof(T).Name + " when the type is actually " + valueValue.GetType().Name);
                return default(T);
            }
            catch (System.Exception)
            {
                return default(T);
            }
        }

        protected TVal GetParamValue<TVal>(int index)
        {
            return valueParameters.GetParamValue<TVal>(index);
        }
    }
}
