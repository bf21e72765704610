/*
 * Assigns explicit priorities out of declaration order: BACKGROUND (1) is numerically lowest and
 * IMMEDIATE (100) highest.
 */
namespace RalveZa
{
    public enum NetworkRequestPriority
    {
        DEFAULT     = 2,
        HIGH        = 10,
        IMMEDIATE   = 100,
        BACKGROUND  = 1
    }
}
