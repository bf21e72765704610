/*
 * Enumerates seven operation kinds, numbered implicitly from DELETE (0) to MATCHMAKING (6).
 */
namespace RalveZa
{
    public enum OperationType
    {
        DELETE,
        UPDATELOCAL,
        UPDATEREMOTE,
        ADD,
        COMPLETE,
        SET,
        MATCHMAKING
    }
}
