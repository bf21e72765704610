namespace RalveZa
{
	/**
	 * <summary>
	 * Service which handles all crafting requests between the client and the server
	 * </summary>
	 */
	public interface ICraftingService
	{
		/** Requests that a fusion between two or more entities commences. Look at CraftingStartResponseHandler to see the properties of the fusionResponse. */
		void RequestFusionStart(FusionStartVO fusionStartVO, CraftingStartResponseHandler onStartResponseHandler);
		
		/** Requests that a fusion between two or more entities concludes. Look at CraftingCompleteResponseHandler to see the properties of the fusionResponse. */
		void RequestFusionCompletion(FusionTransactionVO fusionTransaction, FusionTransactionAction action, CraftingCompleteResponseHandler onCompleteResponseHandler);
	}
}
