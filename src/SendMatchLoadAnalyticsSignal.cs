/*
 * Typed StrangeIoC signal whose listeners receive one MatchLoadAnalyticsState per dispatch.
 */
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class SendMatchLoadAnalyticsSignal : Signal<MatchLoadAnalyticsState>{}
}
