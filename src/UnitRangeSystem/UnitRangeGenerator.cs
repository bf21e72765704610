/*
 * Builds a unit's reachable range by expanding outward from the start node in cost order. The
 * search space supplies the neighbors and step costs. It then turns the visited nodes and their
 * costs into the result.
 */
using System;
using System.Collections.Generic;

namespace RalveZa.UnitRangeSystem {

	public class UnitRangeGenerator<T,R> : IUnitRangeGenerator<T,R> {

		readonly IRangeSearchSpaceInformation<T,R> rangeSearchSpace;
		readonly MapNodeCostStorage<T> mapNodeCosts;
		
		public UnitRangeGenerator (IRangeSearchSpaceInformation<T,R> mapRangeSearchSpace)
		{
			rangeSearchSpace = mapRangeSearchSpace;
			mapNodeCosts = new MapNodeCostStorage<T>();
		}
		
		public R GetRangePaths(int unitRange, T startingUnitLocation)
		{
			PriorityQueue<T> queue = new PriorityQueue<T>();
			List<T> visitedNodes = new List<T>();

			mapNodeCosts.UpdateCost(startingUnitLocation, 0);
			queue.Enqueue(startingUnitLocation, mapNodeCosts.GetStoredCost(startingUnitLocation));
			
			int count = 500; //technically infinite while loop but playing it safe.
			
			while (!queue.IsEmpty)
			{
				count--;
				if (count <= 0){
					Logger.Warn("Limit surpassed!");
					break;
				}
				var current = queue.Dequeue();
				
				visitedNodes.Add(current);

				// Only nodes below the range expand, but overreaching neighbors are still queued
				// and visited: with range 3 and step cost 2, the visited costs are 0, 2 and 4.
				if(mapNodeCosts.GetStoredCost(current) < unitRange)
				{
					foreach (var neighbor in rangeSearchSpace.GetNeighbors(current))
					{
						int cost = (int)(mapNodeCosts.GetStoredCost(current) + rangeSearchSpace.GetCost(current,neighbor));
						
						if (!mapNodeCosts.HasStoredCost(neighbor) || cost < mapNodeCosts.GetStoredCost(neighbor))
						{
							mapNodeCosts.UpdateCost(neighbor, cost);
							
							if (!queue.Contains(neighbor))
							{
								queue.Enqueue(neighbor, cost);
							}
						}
					}
				} // of if
			} // of while
			
			R resultGrid = rangeSearchSpace.CreateUnitRange(unitRange, visitedNodes, mapNodeCosts);
			
			// Costs are cleared only after CreateUnitRange has used them, which leaves the shared
			// field empty for the next call.
			mapNodeCosts.Clear();
			
			return resultGrid;
		}
		
		private void DebugUnitRangeGenerator(string message){
		}

	}
}
