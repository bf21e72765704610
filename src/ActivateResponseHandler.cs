/*
 * Callback type receiving an item activation response and a success flag.
 */
namespace RalveZa
{
	public delegate void ActivateResponseHandler(ItemResponseVO itemResponse, bool success);
}
