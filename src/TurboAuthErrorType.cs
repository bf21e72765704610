/*
 * Enumerates two auth error kinds: MESSAGE (0) and DIALOG (1).
 */
namespace RalveZa
{
    public enum TurboAuthErrorType
    {
        MESSAGE,
        DIALOG
    }
}
