namespace RalveZa
{
	/// <summary>
	/// The highest value of each stat over all fully upgraded units, used as the maximum of the
	/// stat bars.
	/// </summary>
	public class UnitMaxStatsGlobal
	{
		public UnitMaxStatsGlobal(int health, int strength, int defense, int movePoints, int pointValue, int deployCost, int lootValue)
		{
			this.health = health;
			this.strength = strength;
			this.defense = defense;
			this.movePoints = movePoints;
			this.pointValue = pointValue;
			this.deployCost = deployCost;
			this.lootValue = lootValue;
		}

		public int health { get; private set; }
		public int strength { get; private set; }
		public int defense { get; private set; }
		public int movePoints { get; private set; }
		public int pointValue { get; private set; }
		public int deployCost { get; private set; }
		public int lootValue { get; private set; }
	}
}
