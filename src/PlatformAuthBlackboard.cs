/*
 * A single flag shared by the platform authentication states.
 */
namespace RalveZa
{
	public class PlatformAuthBlackboard
	{
		/// <summary>
		/// Set once the first connected or disconnected callback has been handled.
		/// </summary>
		public bool loginAttempted;
	}
}
