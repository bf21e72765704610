using strange.extensions.signal.impl;

namespace RalveZa
{
    /// <summary>
    /// Carries the crafting (fusion) response from the server.
    /// </summary>
    public class ReceivedCraftingResponseSignal : Signal<FusionResponseVO>
    {
    }
}
