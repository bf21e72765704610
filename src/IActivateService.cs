namespace RalveZa
{
	/** <summary>Service for activating inventory items.</summary> */
	public interface IActivateService
	{
		/// <summary>
		/// The handler receives the server response together with a success flag.
		/// </summary>
		void RequestActivateItem(string itemId, ActivateResponseHandler onActivateResponseHandler);
	}
}
