/*
 * Enumerates push and pop navigation operations, including modal variants and POPTO.
 */
namespace RalveZa
{
    public enum UINavigationOperationType
    {
        PUSH,
        PUSHMODAL,
        POP,
        POPMODAL,
        POPTO
    }
}
