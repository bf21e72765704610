/*
 * Typed StrangeIoC signal whose listeners receive one EAcceleratorType value per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class BuyAcceleratorSignal : Signal<EAcceleratorType>{}
}
