/*
 * Declares a signal that hands a list of IPlayerCommand to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class StartPlaybackSignal : Signal<List<IPlayerCommand>>
    {
    }
}
