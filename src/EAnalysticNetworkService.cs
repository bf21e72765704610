/*
 * Identifies the analytics networks Turbo, Adjust and Chartboost as values 0 to 2.
 */
namespace RalveZa
{
	public enum EAnalysticNetworkService
	{
		Turbo,
		Adjust,
		Chartboost
	}
}
