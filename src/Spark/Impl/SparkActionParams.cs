/*
 * A poolable bag of action parameters, keyed by name. The typed keys give callers a checked value
 * type, and the string overload reads the same slots by raw name. Restore empties the bag for
 * reuse, while Retain and Release only set the retain flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.pool.api;

namespace RalveZa.Spark.Impl {
	public class SparkActionParams : IPoolable {

		Dictionary<string, object> actionParams;

		public SparkActionParams() {
			actionParams = new Dictionary<string, object>();
		}

		/// <summary>
		/// Only the key's name is used, so keys of different types with the same name replace each
		/// other's values.
		/// </summary>
		public void AddActionParam<T>(SparkActionParamKey<T> key, T value) {
			if (actionParams.ContainsKey(key.name)) {
				Logger.Warn("Overriding exisitng param value with key '" + key.name + "'");
			}

			// An existing value is overwritten after the warning, not kept.
			actionParams[key.name] = value;
		}

		public T GetParam<T>(SparkActionParamKey<T> key) {
			if (!actionParams.ContainsKey(key.name)) {
				Logger.Error("Action params does not contain key '" + key.name + "'");
			}

			var value = actionParams[key.name];

			try {
				// A type mismatch is caught, logged and answered with default(T) instead of
				// throwing.
				return (T)value;
			}
			catch (System.InvalidCastException) {
				Logger.Error("Could not convert '" + value.GetType().Name + "' to '" + typeof(T).Name + "'");
			}
			return default(T);
		}

        public T GetParam<T>(string key)
        {
            if (!actionParams.ContainsKey(key))
            {
                Logger.Error("Action params does not contain key '" + key + "'");
            }

            var value = actionParams[key];

            try
            {
                // The same cast-or-default handling as the typed overload, for callers that hold
                // only the name string.
                return (T)value;
            }
            catch (System.InvalidCastException)
            {
                Logger.Error("Could not convert '" + value.GetType().Name + "' to '" + typeof(T).Name + "'");
            }
            return default(T);
        }
        public override string ToString() {
			// Values are joined with commas in dictionary order, without their key names.
			return string.Join(",", actionParams.Values.Select((ap) => ap.ToString()).ToArray());
		}

		/// <summary>
		/// Emptying the dictionary lets a pooled instance start with no parameters left from
		/// earlier use.
		/// </summary>
		public void Restore() {
			this.actionParams.Clear();
		}

		public void Retain() {
			this.retain = true;
		}

		public void Release() {
			this.retain = false;
		}

		public bool retain { get; private set; }
	}
}
