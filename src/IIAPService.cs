using System.Collections.Generic;

namespace RalveZa
{
	/**
	 * <summary>A service to manage in-app purchasing.</summary>
	 */
	public interface IIAPService
	{
		/// <summary>
		/// Prices can only be requested after the products have been loaded.
		/// </summary>
		void LoadProducts();
		string RequestPrice(string productId);
		List<string> GetProductEntryIds ();
	}
}
