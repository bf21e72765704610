using strange.extensions.signal.impl;

namespace RalveZa
{
	/// <summary>
	/// Carries the player profile response from the server.
	/// </summary>
	public class ReceivedPlayerProfileResponseSignal : Signal<GetPlayerProfileResponseVO>
	{
	}
}
