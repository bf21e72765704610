/*
 * Emulates a string enum. Each named instance registers its id in a static lookup, so GetById maps
 * an action string back to the shared instance.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
    public class FusionTransactionAction 
    {
        #region Unity Enum Emulation

        public static readonly FusionTransactionAction PREVIEW = new FusionTransactionAction("preview");
        public static readonly FusionTransactionAction EXECUTE = new FusionTransactionAction("execute");
        public static readonly FusionTransactionAction REDO = new FusionTransactionAction("redo");
        public static readonly FusionTransactionAction ACCEPT = new FusionTransactionAction("accept");

        private static Dictionary<string, FusionTransactionAction> idDict;

        public FusionTransactionAction(string id)
        {
            // Static fields initialize in declaration order, so idDict is still null when PREVIEW
            // is built; creating it here lets the first registration succeed.
            if (idDict == null)
            {
                idDict = new Dictionary<string, FusionTransactionAction>();
            }

            this.id = id;
        }

        private string _id;
        public string id
        {
            get { return _id; }
            // Every set registers the instance, and setting an id that is already registered
            // throws from Dictionary.Add.
            set
            {
                _id = value;
                idDict.Add(value, this);
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public static FusionTransactionAction GetById(string id)
        {
            FusionTransactionAction result = null;
            idDict.TryGetValue(id, out result);
            return result;
        }

        public override string ToString() { return _id; }
        #endregion

    }
}
