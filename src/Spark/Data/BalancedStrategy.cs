namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Half attack, half defence: tiles near the enemy's units and buildings score as much as
	/// tiles near the AI's own buildings.
	/// </summary>
	[SparkStrategy("Balanced")]
	public class BalancedStrategy : SparkStrategy
	{
		protected override float ScoreTile(TileModel tile, SparkStrategyParams strategyParams)
		{
			float attack = EnemyUnitPressure(tile, strategyParams) + EnemyBasePull(tile, strategyParams);
			float defence = HomePull(tile, strategyParams);
			return 0.5f * attack + 0.5f * defence;
		}
	}
}
