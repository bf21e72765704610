namespace RalveZa
{
	/** <summary>
	 * The interface for FriendsService.
	 * </summary>
	 */
	public interface IFriendsService
	{
		/** <summary>Request friends and invokes onFriendsRetrieved when a result is found.</summary> */
		void RequestFriends(FriendsRetrievedHandler onFriendsRetrieved, bool includeSelf = false);
		
		/** <summary>Updates the url for a particular profile pic.</summary> */
		void UpdateProfilePicture(ProfilePicRetrievedHandler picHandler, string url, string turboId, bool forceUpdate = false);
	}
}
