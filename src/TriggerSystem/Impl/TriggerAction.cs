using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Base class for actions; Init must run before SetDataBank, because SetDataBank uses
    /// actionParameters.
    /// </summary>
    public abstract class TriggerAction : MonoBehaviour, ITriggerAction, ITriggerElement
    {
        protected ITriggerDataBankProvider dataBank;
        protected TriggerValueCollection actionParameters;

        public virtual void Init(List<ITriggerValue> paramList)
        {
            actionParameters = new TriggerValueCollection(paramList);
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
            actionParameters.SetDataBank(dataBank);
        }

        public abstract IEnumerator Execute();

        /// <summary>
        /// Logs which action and index failed, then rethrows the original exception.
        /// </summary>
        protected T GetParamValue<T>(int index)
        {
            try
            {
                return actionParameters.GetParamValue<T>(index);
            }
            catch (System.Exception)
            {
                Logger.Error("Could not get parameter " + index + " in '" + this.GetType().Name + "'");
                throw;
            }
        }
    }
}
