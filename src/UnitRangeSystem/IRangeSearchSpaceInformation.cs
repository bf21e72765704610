using System.Collections.Generic;

namespace RalveZa.UnitRangeSystem
{
	/// <summary>
	/// What the range generator asks of the map: neighbours, step costs, and how to turn the
	/// visited nodes and their costs into a range.
	/// </summary>
	public interface IRangeSearchSpaceInformation<T, R>
	{
		List<T> GetNeighbors(T currentNode);

		float GetCost(T currentNode, T neighbor);

		R CreateUnitRange(int unitRange, List<T> tilesInRange, MapNodeCostStorage<T> mapNodeCosts);
	}
}
