/*
 * Typed StrangeIoC signal whose listeners receive one PurchaseEntryData per dispatch.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using RalveZa;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class PurchaseSignal : Signal<PurchaseEntryData>{}
}
