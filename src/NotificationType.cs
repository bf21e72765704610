/*
 * Enumerates notification categories; TURN is an alias that shares MATCHES' value of 0.
 */
namespace RalveZa
{
    public enum NotificationType
    {
        MATCHES,
        BATTLEFRONTS,
        QUESTS,
        NEWS,
        TURN = MATCHES
    }
}
