using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// As Tile Threat Score, but without the ranges: an enemy threatens Tile when it lies within its move
	/// points plus its longest attack reach, walls and units ignored.
	/// </summary>
	[IntelNode("Tile Threat Score Stateless")]
	public class TileThreatScoreStatelessSparkNode : TileThreatScoreSparkNode
	{
		protected override bool Threatens(UnitModel enemy, TileModel tile)
		{
			return enemy.currentTile != null && tile.Distance(enemy.currentTile) <= SparkNodeUtil.GetThreatRange(enemy);
		}
	}
}
