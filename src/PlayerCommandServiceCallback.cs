/*
 * Declares the callback signature that receives a single player command.
 */
namespace RalveZa
{
    public delegate void PlayerCommandServiceCallback(IPlayerCommand command);
}
