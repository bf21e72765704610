namespace RalveZa.UnitRangeSystem
{
	/// <summary>
	/// Works out what a unit can reach within a movement budget from where it stands.
	/// </summary>
	public interface IUnitRangeGenerator<T, R>
	{
		R GetRangePaths(int unitRange, T startingUnitLocation);
	}
}
