/*
 * Declares a unit action: identifier, display text, priority and associated component model.
 */
using System;

namespace RalveZa
{
    public interface IUnitAction
    {
        UnitActionIdentifier actionIdentifier { get; }
        String actionText { get; }
        int priority { get; }

        ComponentModel associatedComponent { get; }
    }
}
