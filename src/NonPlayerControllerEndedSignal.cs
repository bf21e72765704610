/*
 * Declares two parameterless signals, named for a non-player controller ending and starting.
 */
using strange.extensions.signal.impl;
namespace RalveZa
{
    public class NonPlayerControllerEndedSignal: Signal
	{
	}
    public class NonPlayerControllerStartedSignal: Signal
	{
	}
}
