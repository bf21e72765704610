/*
 * Enumerates eight UI sound ids, numbered implicitly from 0 to 7.
 */
namespace RalveZa
{
    public enum UISoundType
    {
        SHORT1,
        SHORT2,
        LONG1,
        LONG2,
        SERVO,
        BLEEP,
        INDICATE,
        AFFIRM
    }
}
