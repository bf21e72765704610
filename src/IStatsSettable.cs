/*
 * Declares a stat widget that accepts a maximum and updated values.
 */
namespace RalveZa
{
    public interface IStatsSettable
    {
        void SetMaximum(int value);
        void UpdateValues(int value);
    }
}
