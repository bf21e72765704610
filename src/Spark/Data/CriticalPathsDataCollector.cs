using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	[ScoredMapDataCollector("CriticalPaths")]
	public class CriticalPathsDataCollector : ScoredMapDataCollector
	{

		[Inject] public ISwfPathfinder pathFinder { get; set; }

		/// <summary>
		/// Scores the tiles on each friendly unit's raw path toward the point-weighted centre of
		/// the enemy units.
		/// </summary>
		protected override void ScoreMapInternal(ScoredMap scoredMap, MapModel map, PlayerStateModel player)
		{
			TileModelCollection allTiles = map.grid.GetAllTiles();

			List<UnitModel> enemies = new List<UnitModel>();
			List<UnitModel> friendlies = new List<UnitModel>();

			float totalEnemyPoints = 0f;
			float totalFriendlyPoints = 0f;

			//Find all friendlies and enemies and add up their points
			foreach (TileModel tile in allTiles)
			{
				// Any unit that is not an enemy of this player counts as friendly.
				if (tile.unit != null)
				{
					if (tile.unit.IsEnemy(player))
					{
						enemies.Push(tile.unit);
						totalEnemyPoints += tile.unit.pointValue;
					}
					else
					{
						friendlies.Push(tile.unit);
						totalFriendlyPoints += tile.unit.pointValue;
					}
				}
			}

			// Stays at (0,0) when there are no enemies, so paths then lead toward that corner
			// tile.
			Point2 average = new Point2();
			Point2 targetAverage = new Point2();

			//Caluclate the average location of all the enemy units, weighted by their point value
			if (enemies.Count > 0)
			{
				foreach (UnitModel unit in enemies)
				{
					average.x += unit.currentTile.position.x * unit.pointValue;
					average.y += unit.currentTile.position.y * unit.pointValue;
				}
				// Weighted mean: enemies of 2 points at x=4 and 1 point at x=10 give (8+10)/3 = 6.
				average.x = (int) Mathf.Round(average.x/totalEnemyPoints);
				average.y = (int) Mathf.Round(average.y/totalEnemyPoints);
			}

			//Calculate the average location of all friendly units, weighted by their point value, and then
			//draw a path between that and the enemy average.
			if (friendlies.Count > 0)
			{
				foreach (UnitModel unit in friendlies)
				{
					targetAverage.x += unit.currentTile.position.x * unit.pointValue;
					targetAverage.y += unit.currentTile.position.y * unit.pointValue;

					//All units with a movementtype can traverse, but we only should score the tiles that the player CAN actually reach
					//So this is an approximation.
					if (unit.movementType != null)
					{
						// Uses the enemy centre worked out above, so the enemy pass must run
						// before this loop.
						SwfPath path = pathFinder.RawPath(unit.currentTile, map.grid.GetTileAt(average), unit);

						foreach (TileModel tile in path.pathTiles)
						{
							// A tile crossed by several friendly paths scores once per path.
							scoredMap[tile]++;
						}
					}
				}

				// The friendly centre is computed here but nothing in this method reads it.
				targetAverage.x = (int) Mathf.Round(targetAverage.x/totalFriendlyPoints);
				targetAverage.y = (int) Mathf.Round(targetAverage.y/totalFriendlyPoints);
			}
		}

	}
}
