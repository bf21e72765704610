/*
 * Enumerates response outcomes, with Ok fixed at 0 and the rest following as 1 to 5.
 */
namespace RalveZa
{
    public enum ResponseStatus
    {
        Ok = 0,
        ConnectionError,
        InvalidSession,
        ParsingError,
        ForceUpdate,
        Init,
    }
}
