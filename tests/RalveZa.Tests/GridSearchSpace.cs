using System.Collections.Generic;
using RalveZa;
using RalveZa.AStarEngine;
using RalveZa.UnitRangeSystem;

namespace RalveZa.Tests
{
	/// <summary>
	/// A small square grid for the A* and range searches: each step to a neighbour costs the
	/// neighbour's terrain cost, and blocked tiles are never neighbours.
	/// </summary>
	public class GridSearchSpace : IAStarSearchSpaceInformation<Point2, List<Point2>>, IRangeSearchSpaceInformation<Point2, List<Point2>>
	{
		readonly int[,] costs;
		public Point2 goal;

		/// <param name="rows">one string a row; a digit is the cost of entering the tile, '#' blocks it</param>
		public GridSearchSpace(params string[] rows)
		{
			costs = new int[rows[0].Length, rows.Length];
			for (int y = 0; y < rows.Length; y++)
				for (int x = 0; x < rows[y].Length; x++)
					costs[x, y] = rows[y][x] == '#' ? -1 : rows[y][x] - '0';
		}

		public List<Point2> GetNeighbors(Point2 origin)
		{
			List<Point2> neighbors = new List<Point2>();
			foreach (Point2 step in new[] { Point2.north, Point2.south, Point2.east, Point2.west })
			{
				Point2 next = origin + step;
				if (next.x >= 0 && next.y >= 0 && next.x < costs.GetLength(0) && next.y < costs.GetLength(1) && costs[next.x, next.y] >= 0)
					neighbors.Add(next);
			}
			return neighbors;
		}

		public float GetCost(Point2 sourceNode, Point2 destinationNode)
		{
			return costs[destinationNode.x, destinationNode.y];
		}

		public float GetHeuristicDistance(Point2 fromNode, bool firstRun)
		{
			return Point2.GridDistance(fromNode, goal);
		}

		public bool IsAStarFinished(Point2 node)
		{
			return node == goal;
		}

		public List<Point2> CreatePath(List<Point2> path)
		{
			return path;
		}

		public List<Point2> CreateUnitRange(int unitRange, List<Point2> tilesInRange, MapNodeCostStorage<Point2> mapNodeCosts)
		{
			return tilesInRange.FindAll(tile => mapNodeCosts.GetStoredCost(tile) <= unitRange);
		}
	}
}
