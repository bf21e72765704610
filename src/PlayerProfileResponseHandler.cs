/*
 * Declares the callback for a player profile request, passing the response object and a success
 * flag.
 */
namespace RalveZa
{
    public delegate void PlayerProfileResponseHandler(GetPlayerProfileResponseVO playerProfile, bool success);
}
