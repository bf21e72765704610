/*
 * Walks a state and, through state machines, each current state, appending every id; a dotted id
 * adds only its last segment with its dot, so "a.b" adds ".b".
 */
using strange.extensions.injector.api;

namespace RalveZa
{
	public static class AlnoTor
	{
		public static string PrintStatePath(IState state, string pathSoFar)
		{
			if(state != null && state.id != null)
			{
				if(state.id.Contains("."))
				{
					pathSoFar += state.id.Substring(state.id.LastIndexOf("."));
				}
				else
				{
					pathSoFar += state.id;
				}
			}

			if(state is IStateMachine)
			{
				return PrintStatePath(((IStateMachine)state).currentState, pathSoFar);
			}
			else
			{
				return pathSoFar;
			}
		}
	}
}
