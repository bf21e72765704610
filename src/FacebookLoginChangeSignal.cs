/*
 * Typed StrangeIoC signal whose listeners receive a single bool per dispatch.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class FacebookLoginChangeSignal : Signal<bool>{}
}
