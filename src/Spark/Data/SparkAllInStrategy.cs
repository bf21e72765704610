namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Everything forward: the enemy's buildings (HQ first) score double and the enemy units on top,
	/// while the AI's own buildings count for nothing.
	/// </summary>
	[SparkStrategy("All In")]
	public class SparkAllInStrategy : SparkStrategy
	{
		protected override float ScoreTile(TileModel tile, SparkStrategyParams strategyParams)
		{
			return 2f * EnemyBasePull(tile, strategyParams) + EnemyUnitPressure(tile, strategyParams);
		}
	}
}
