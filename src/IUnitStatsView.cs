/*
 * Exposes seven unit stat widgets, each an IStatsSettable that accepts SetMaximum and
 * UpdateValues.
 */
namespace RalveZa
{
    public interface IUnitStatsView
    {
        IStatsSettable healthStat { get; }
        IStatsSettable strengthStat { get; }
        IStatsSettable defenseStat { get; }
        IStatsSettable movementStat { get; }
        IStatsSettable pointValueStat { get; }
        IStatsSettable deployCost { get; }
        IStatsSettable lootValue { get; }
    }
}
