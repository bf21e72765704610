namespace RalveZa
{
	/**
	 * <summary>A service for managing badges on UIWidgets.</summary>
	 */
	public interface IBadgesService
	{
		/**
		 * <summary>Adds a badge of a named type to a provided UIWidget.</summary>
		 */
		void AddBadgeToWidget(string name, UIWidget widget);

		/**
		 * <summary>Update all logic backed badges (like Chat) or re-compute all badges.</summary>
		 */
		void UpdateKnownBadges();
	}
}
