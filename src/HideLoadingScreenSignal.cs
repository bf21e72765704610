/*
 * Parameterless StrangeIoC signal; Dispatch() calls its listeners with no arguments.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class HideLoadingScreenSignal : Signal { }
}
