/*
 * Typed StrangeIoC signal whose listeners receive a single string per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class PurchaseButtonEnabledSignal : Signal<string>{}
}
