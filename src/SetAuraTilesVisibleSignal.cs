/*
 * Typed StrangeIoC signal whose listeners receive a UnitModel and a bool.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using RalveZa;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class SetAuraTilesVisibleSignal : Signal<UnitModel, bool>{}
}
