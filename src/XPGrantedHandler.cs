/*
 * Declares the callback for an XP grant, passing the response and a success flag.
 */
namespace RalveZa
{
    public delegate void XPGrantedHandler(GrantXPResponseVO xpResponse, bool success);
}
