/*
 * Parameterless StrangeIoC signal; Dispatch() calls its listeners with no arguments.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class RegisterDeviceSignal : Signal {}
}
