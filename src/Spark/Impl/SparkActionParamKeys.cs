/*
 * Typed keys for the parameters an action can carry. Each key's name string is the slot
 * SparkActionParams stores under, so two keys with the same name would share one slot. The type
 * argument sets what GetParam casts the stored value to.
 */
namespace RalveZa.Spark.Impl {
	public static class SparkActionParamKeys {
		public static readonly SparkActionParamKey<TileModel> DestinationTile = new SparkActionParamKey<TileModel>("DestinationTile");
		public static readonly SparkActionParamKey<UnitModel> Unit = new SparkActionParamKey<UnitModel>("Unit");
		public static readonly SparkActionParamKey<UnitModel> EnemyUnit = new SparkActionParamKey<UnitModel>("EnemyUnit");
		public static readonly SparkActionParamKey<string> UnitId = new SparkActionParamKey<string>("UnitId");

		public static readonly SparkActionParamKey<string> CeoConfig = new SparkActionParamKey<string>("CeoConfig");

		public static readonly SparkActionParamKey<UnitModel> TargetUnit = new SparkActionParamKey<UnitModel>("TargetUnit");
		public static readonly SparkActionParamKey<AttackComponentModel> AttackComponent = new SparkActionParamKey<AttackComponentModel>("AttackComponent");
		public static readonly SparkActionParamKey<TileModel> AttackPosition = new SparkActionParamKey<TileModel>("AttackPosition");

		public static readonly SparkActionParamKey<BuildingModel> CaptureTarget = new SparkActionParamKey<BuildingModel>("CaptureTarget");

		public static readonly SparkActionParamKey<BuildingModel> ProducingBuilding= new SparkActionParamKey<BuildingModel>("ProducingBuilding");

        public static readonly SparkActionParamKey<string> ArmyLine = new SparkActionParamKey<string>("ArmyLine");
		public static readonly SparkActionParamKey<string> UnitSkinId = new SparkActionParamKey<string>("UnitSkinId");
	}
}
