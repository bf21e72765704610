/*
 * Gives the two outcomes of a native dialog: OK is 0 and CANCEL is 1.
 */
namespace RalveZa
{
    public enum NativeDialogResult
    {
        OK,
        CANCEL
    }
}
