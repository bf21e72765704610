namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Holds the home ground: tiles near the AI's own buildings score, and more so where enemy
	/// units come close to them; the enemy's buildings are not sought.
	/// </summary>
	[SparkStrategy("Defensive")]
	public class DefensiveStrategy : SparkStrategy
	{
		protected override float ScoreTile(TileModel tile, SparkStrategyParams strategyParams)
		{
			return HomePull(tile, strategyParams) * (1f + EnemyUnitPressure(tile, strategyParams));
		}
	}
}
