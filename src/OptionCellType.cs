/*
 * Enumerates three option cell variants, numbered 0 to 2 in declaration order.
 */
namespace RalveZa
{
    public enum OptionCellType
    {
        Basic,
        Description,
        TextInput
    }
}
