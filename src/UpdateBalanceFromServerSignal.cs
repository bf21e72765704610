/*
 * Parameterless StrangeIoC signal; Dispatch() calls its listeners with no arguments.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UpdateBalanceFromServerSignal : Signal {}
}
