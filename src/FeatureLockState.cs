/*
 * A feature's lock state: acknowledged, locked or unlocked, numbered 0 to 2.
 */
namespace RalveZa
{
	public enum FeatureLockState
	{
		Aknowledged,
		Locked,
		Unlocked
	}
}
