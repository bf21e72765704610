using strange.extensions.signal.impl;
namespace RalveZa
{
    /// <summary>
    /// This tells whether or not the UI should be in cinematic mode (aka playback mode)
    /// </summary>
    public class SetCinematicModeSignal : Signal<bool>
    {

    }
}
