/*
 * Typed StrangeIoC signal whose listeners receive one AppLoadAnalyticsState per dispatch.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class SendAppLoadAnalyticsSignal : Signal<AppLoadAnalyticsState>{}
}
