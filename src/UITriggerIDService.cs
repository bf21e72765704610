using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Keeps the UI widgets that trigger actions (tutorial pointers, waits for a click) look up by
	/// their trigger id. A widget whose object has been destroyed counts as unregistered.
	/// </summary>
	public class UITriggerIDService : ITriggerIDService
	{
		private readonly Dictionary<string, GameObject> widgetsById = new Dictionary<string, GameObject>();

		/// <summary>
		/// Null when the id is unknown or its widget is gone.
		/// </summary>
		public GameObject GetWidgetByID(string id)
		{
			if (id == null)
			{
				return null;
			}

			GameObject go;
			if (!widgetsById.TryGetValue(id, out go))
			{
				return null;
			}

			if (go == null)
			{
				widgetsById.Remove(id);
				return null;
			}

			return go;
		}

		/// <summary>
		/// The latest registration of an id wins; with ignoreAlreadyRegistered false, replacing a
		/// live widget is logged as an error.
		/// </summary>
		public void RegisterTriggerID(string id, GameObject go, bool ignoreAlreadyRegistered = true)
		{
			if (string.IsNullOrEmpty(id))
			{
				Logger.Error("UITriggerIDService: cannot register a widget without an id.");
				return;
			}

			GameObject existing = GetWidgetByID(id);
			if (!ignoreAlreadyRegistered && existing != null && existing != go)
			{
				Logger.Error("UITriggerIDService: trigger id '" + id + "' is already registered to " + existing.name);
			}

			widgetsById[id] = go;
		}

		public void DeleteID(string id)
		{
			if (id != null)
			{
				widgetsById.Remove(id);
			}
		}

		public bool DoesIDExist(string id)
		{
			return GetWidgetByID(id) != null;
		}

		public bool FindId(System.Predicate<string> match)
		{
			foreach (string id in new List<string>(widgetsById.Keys))
			{
				if (DoesIDExist(id) && match(id))
				{
					return true;
				}
			}
			return false;
		}
	}
}
