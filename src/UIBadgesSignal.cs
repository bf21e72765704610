/*
 * Declares a signal carrying a string and an int to listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UIBadgesSignal : Signal<string, int>
	{
	}
}
