/*
 * Keeps one integer cost per node key for a path search to read, test, overwrite and clear.
 */
using System.Collections.Generic;

namespace RalveZa.UnitRangeSystem {

	public class MapNodeCostStorage<T> {

		readonly Dictionary<T, StupidIntWrapperForUnity> costs;

		public MapNodeCostStorage()
		{
			costs = new Dictionary<T, StupidIntWrapperForUnity>();
		}

		public int GetStoredCost(T node) {
            // The dictionary lookup throws for a node with no stored cost, so check HasStoredCost
            // first.
            return costs[node].value;
		}
		
		public void UpdateCost(T node, int newCost) {
			
			if(node == null)
			{
				Logger.Error("Attempt to update a null node cost");
				return;
			}
			
            costs[node] = new StupidIntWrapperForUnity(newCost);
		}

        public bool HasStoredCost(T node) {
            return costs.ContainsKey(node);
        }

		public void Clear(){
			costs.Clear();
		}

	} // of MapNodeCostStorage class
} // of namespace
