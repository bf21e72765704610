/*
 * Lists three item adjustment kinds: horizontal, vertical and custom.
 */
namespace RalveZa
{
    public enum ItemAdjustmentType
    {
        Horizontal,
        Vertical,
        Custom
    }
}
