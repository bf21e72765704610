/*
 * Loads a two-level movement cost table, keyed first by terrain id and then by movement type, and
 * looks up single entries in it. GetCost logs an error and returns null on any missing input or
 * entry rather than throwing.
 */
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RalveZa
{
	public class MovementCostDataProvider
		: AbstractVersionedKeyedGameDataProvider<Dictionary<string, UnitGroupMovementCostVO>>, IMovementCostDataProvider
	{
		protected override string GetDataId()
		{
			return "relationship-movement-cost";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.SingleManifest;
		}

		/// <summary>
		/// The data is one JSON object of tables keyed by terrain id; its rows have no id of their own.
		/// </summary>
		protected override void OnDataLoaded(string data)
		{
			keyedData = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, UnitGroupMovementCostVO>>>(data);
			// parsedData holds one inner table per terrain, not individual cost rows.
			parsedData = keyedData.Values.ToList();
		}

		/// <summary>
		/// Callers must handle null. For example, GetCost("forest", "wheels") with no "wheels" row
		/// in the forest table logs the second lookup error and returns null.
		/// </summary>
		public UnitGroupMovementCostVO GetCost(string terrain, string movementType)
		{
			if (terrain == null)
			{
				Logger.Error("terrain is NULL!");
				return null;
			}
			if (movementType == null)
			{
				Logger.Error("movementType is NULL!");
				return null;
			}
			// keyedData must already be loaded; before loading, this line throws.
			if (!keyedData.ContainsKey(terrain))
			{
				Logger.Error("Could not find movement cost table for terrain '" + terrain + "'");
				return null;
			}
			if (!keyedData[terrain].ContainsKey(movementType))
			{
				Logger.Error("Could not find movement type '" + movementType + "' in terrain table '" + terrain + "'");
				return null;
			}
			return keyedData[terrain][movementType];
		}
	}
}
