/*
 * Declares a parameterless StrangeIoC signal whose listeners receive no arguments.
 */
using strange.extensions.signal.impl;

namespace  RalveZa{
	public class AddFpsSignal : Signal{}
}
