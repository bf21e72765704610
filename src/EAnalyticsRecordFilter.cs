/*
 * One bit per network; AdjustChartboost is 2 plus 4 and All is 1 plus 2 plus 4.
 */
namespace RalveZa
{
	public enum EAnalyticsRecordFilter
	{
		Turbo = 1,
		Adjust = 2,
		Chartboost = 4,
		AdjustChartboost = 6,
		All = 7
	}
}
