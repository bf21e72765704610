using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// What a strategy reads to score the map: the asset, the AI's player, the match and the enemy
	/// units that player can see.
	/// </summary>
	public class SparkStrategyParams
	{
		public SparkAsset sparkAsset;
		public PlayerStateModel controllingPlayer;
		public MatchModel currentMatch;
		public EnemyUnitsSensorData enemyUnits;
	}
}
