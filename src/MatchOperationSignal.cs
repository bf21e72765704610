/*
 * Signal carrying an OperationType and a MatchVO to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class MatchOperationSignal : Signal<OperationType, MatchVO>
	{
	}
}
