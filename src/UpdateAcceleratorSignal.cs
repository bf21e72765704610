/*
 * Parameterless StrangeIoC signal; Dispatch() calls its listeners with no arguments.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
	public class UpdateAcceleratorSignal : Signal {}
}
