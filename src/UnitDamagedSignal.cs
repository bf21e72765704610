/*
 * Typed StrangeIoC signal whose listeners receive two int values per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UnitDamagedSignal : Signal<int, int>{}
}
