/*
 * Declares table view callbacks for setting up a cell GameObject from a product object and for
 * signalling that population is done, plus enums for row animations and scroll positions.
 */
using UnityEngine;

namespace RalveZa
{
    public delegate void SetupCellDelegate(object product, GameObject cell);

    public delegate void PopulateDoneCallback();

    /// <summary>
    /// Values are implicit, so TableViewRowAnimationNone is 5 and Middle, declared last, is 6.
    /// </summary>
    public enum TableViewRowAnimation
    {
        TableViewRowAnimationFade,
        TableViewRowAnimationRight,
        TableViewRowAnimationLeft,
        TableViewRowAnimationTop,
        TableViewRowAnimationBottom,
        TableViewRowAnimationNone,
        TableViewRowAnimationMiddle
    }

    public enum TableViewScrollPosition
    {
        TableViewScrollPositionNone,
        TableViewScrollPositionTop,
        TableViewScrollPositionMiddle,
        TableViewScrollPositionBottom
    }
}
