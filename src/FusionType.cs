/*
 * Each instance registers its id in a static lookup, so GetById returns the shared DEVELOPMENT or
 * RESEARCH instance for a stored id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
    public class FusionType {
        #region Unity Enum Emulation

        public static readonly FusionType DEVELOPMENT = new FusionType("d");
        public static readonly FusionType RESEARCH = new FusionType("r");

        private static Dictionary<string, FusionType> idDict;

        public FusionType(string id)
        {
            // Needed because field initializers run in order: idDict is still null when the first
            // instance is constructed.
            if (idDict == null)
            {
                idDict = new Dictionary<string, FusionType>();
            }

            this.id = id;
        }

        private string _id;
        public string id
        {
            get { return _id; }
            // Every set adds a lookup entry, and a repeated id throws from Dictionary.Add.
            set
            {
                _id = value;
                idDict.Add(value, this);
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public static FusionType GetById(string id)
        {
            FusionType result = null;
            idDict.TryGetValue(id, out result);
            return result;
        }

        public override string ToString() { return _id; }
        #endregion
    }
}
