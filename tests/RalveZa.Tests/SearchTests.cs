using System.Collections.Generic;
using System.Linq;
using RalveZa.Pathfinder;
using RalveZa.UnitRangeSystem;
using Xunit;

namespace RalveZa.Tests
{
	public class SearchTests
	{
		[Fact]
		public void AStarFindsTheCheapestPathAroundABlockedTile()
		{
			// The straight way east is blocked at (1,0); going down through the cheap row beats the
			// expensive tile at (1,2).
			GridSearchSpace grid = new GridSearchSpace(
				"1#1",
				"111",
				"191");
			grid.goal = new Point2(2, 0);

			List<Point2> path = new AStarPathfinder<Point2, List<Point2>>(grid).FindPath(new Point2(0, 0), grid.goal);

			Assert.Equal(new[] { new Point2(0, 0), new Point2(0, 1), new Point2(1, 1), new Point2(2, 1), new Point2(2, 0) }, path);
		}

		[Fact]
		public void AStarGivesAnEmptyPathWhenTheGoalIsWalledOff()
		{
			GridSearchSpace grid = new GridSearchSpace(
				"1#1",
				"1#1");
			grid.goal = new Point2(2, 0);

			Assert.Empty(new AStarPathfinder<Point2, List<Point2>>(grid).FindPath(new Point2(0, 0), grid.goal));
		}

		[Fact]
		public void RangeHoldsTheTilesReachableWithinTheMovementBudget()
		{
			GridSearchSpace grid = new GridSearchSpace(
				"1111",
				"1#11",
				"1111");

			List<Point2> range = new UnitRangeGenerator<Point2, List<Point2>>(grid).GetRangePaths(2, new Point2(0, 0));

			// Cost 2 at most: the start, two steps along the top row and two down the left column;
			// (1,1) is blocked, and a tile reached at the budget is not expanded.
			Assert.Equal(
				new[] { new Point2(0, 0), new Point2(1, 0), new Point2(2, 0), new Point2(0, 1), new Point2(0, 2) }.OrderBy(p => p.ToString()),
				range.OrderBy(p => p.ToString()));
		}
	}
}
