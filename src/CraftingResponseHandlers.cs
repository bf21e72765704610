/*
 * Callback types for fusion start and completion responses, each with a success flag.
 */
namespace RalveZa
{
	public delegate void CraftingCompleteResponseHandler(FusionResponseVO completionTransaction, bool success);

	public delegate void CraftingStartResponseHandler(FusionResponseVO researchTransaction, bool success);
}
