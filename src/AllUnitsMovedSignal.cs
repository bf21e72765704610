/*
 * Typed StrangeIoC signal whose listeners receive one PlayerStateModel per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class AllUnitsMovedSignal : Signal<PlayerStateModel>{}
}
