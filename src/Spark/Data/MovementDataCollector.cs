/*
 * Adds one to a tile for each of the player's units whose walkable range includes it, so
 * overlapping ranges stack.
 */
namespace RalveZa.Spark.Data
{
	[ScoredMapDataCollector("Move")]
	public class MovementDataCollector : ScoredMapDataCollector
	{
		
		protected override void ScoreMapInternal(ScoredMap scoredMap, MapModel map, PlayerStateModel player)
		{
			foreach (UnitModel unit in player.units)
			{
				foreach (TileModel tile in unit.activeRange.walkableTiles)
				{
					scoredMap[tile]++;
				}
			}
		}

	}
}
