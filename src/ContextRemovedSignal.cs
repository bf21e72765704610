/*
 * StrangeIoC signal dispatched with an IContext as its only argument.
 */
using strange.extensions.signal.impl;
using strange.extensions.context.api;

namespace RalveZa
{
	public class ContextRemovedSignal : Signal<IContext>
	{

	}
}
