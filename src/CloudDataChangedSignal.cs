/*
 * Parameterless StrangeIoC signal; Dispatch() calls its listeners with no arguments.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using RalveZa;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class CloudDataChangedSignal : Signal {}
}
