using System.Collections.Generic;
using System.Linq;
using RalveZa.Pathfinder;
using Xunit;

namespace RalveZa.Tests
{
	/// <summary>
	/// The match's path and range searches, through the game's own search spaces, for a unit on foot
	/// with two move points.
	/// </summary>
	public class SearchTests
	{
		/// <summary>The movement cost table: terrain "1" costs 1 on foot, "9" costs 9, "#" is blocked.</summary>
		class FootCosts : MovementCostDataProvider
		{
			public FootCosts()
			{
				keyedData = new Dictionary<string, Dictionary<string, UnitGroupMovementCostVO>>();
				foreach (string terrain in new[] { "1", "9", "#" })
				{
					keyedData[terrain] = new Dictionary<string, UnitGroupMovementCostVO>
					{
						{ "foot", new UnitGroupMovementCostVO { unitGroup = "foot", movementCost = terrain == "#" ? -1 : int.Parse(terrain) } }
					};
				}
			}
		}

		readonly FootCosts costs = new FootCosts();
		GridModel grid;
		UnitModel unit;

		/// <summary>One string a row, one terrain id a tile; the unit stands at (0,0).</summary>
		void Map(params string[] rows)
		{
			grid = new GridModel(rows[0].Length, rows.Length);
			for (int y = 0; y < rows.Length; y++)
			{
				for (int x = 0; x < rows[y].Length; x++)
				{
					TileModel tile = new TileModel(y * rows[y].Length + x, x, y);
					tile.terrain = new TerrainModel(new TerrainVO { id = rows[y][x].ToString(), type = "terrain" });
					grid.AddTile(tile);
				}
			}
			unit = new UnitModel(new UnitVO { uid = 1, id = "grunt", movement_type = "foot", move_points = 2 });
			unit.owner = new PlayerStateModel("player", new PlayerStateVO(), null);
			unit.owner.vision.Setup(false, grid);
			unit.currentTile = grid.GetTileAt(0, 0);
			unit.currentTile.unit = unit;
		}

		SwfPath FindPath(int goalX, int goalY)
		{
			PathfindingSearchSpaceInformation space = new PathfindingSearchSpaceInformation(costs, grid);
			TileModel goal = grid.GetTileAt(goalX, goalY);
			space.UpdateInfo(unit, goal);
			return new AStarPathfinder<TileModel, SwfPath>(space).FindPath(unit.currentTile, goal);
		}

		[Fact]
		public void AStarFindsTheCheapestPathAroundABlockedTile()
		{
			// The straight way east is blocked at (1,0); going down through the cheap row beats the
			// expensive tile at (1,2).
			Map(
				"1#1",
				"111",
				"191");

			SwfPath path = FindPath(2, 0);

			Assert.Equal(new[] { new Point2(0, 0), new Point2(0, 1), new Point2(1, 1), new Point2(2, 1), new Point2(2, 0) }, path.pathTiles.Select(tile => tile.position));
			Assert.Equal(4, path.totalCost);
		}

		[Fact]
		public void AStarGivesAnEmptyPathWhenTheGoalIsWalledOff()
		{
			Map(
				"1#1",
				"1#1");

			SwfPath path = FindPath(2, 0);

			Assert.Empty(path.pathTiles);
			Assert.False(path.isPathValid);
		}

		[Fact]
		public void RangeHoldsTheTilesReachableWithinTheMovementBudget()
		{
			Map(
				"1111",
				"1#11",
				"1111");
			SwfUnitRangeGenerator ranges = new SwfUnitRangeGenerator { movementCostData = costs };
			ranges.Init(grid);

			UnitRange range = ranges.GetRangePaths(unit, unit.currentTile);

			// Cost 2 at most: the start, two steps along the top row and two down the left column;
			// (1,1) is blocked, and a tile reached at the budget is not expanded.
			Assert.Equal(
				new[] { new Point2(0, 0), new Point2(1, 0), new Point2(2, 0), new Point2(0, 1), new Point2(0, 2) }.OrderBy(p => p.ToString()),
				range.walkableTiles.Select(tile => tile.position).OrderBy(p => p.ToString()));
		}
	}
}
