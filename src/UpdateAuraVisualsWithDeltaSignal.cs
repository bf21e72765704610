/*
 * Typed StrangeIoC signal whose listeners receive one AuraVisualDelta per dispatch.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using RalveZa;

namespace RalveZa
{
	public class UpdateAuraVisualsWithDeltaSignal : Signal<AuraVisualDelta> { }
}
