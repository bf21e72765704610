/*
 * Typed StrangeIoC signal whose listeners receive one PlayerStateModel argument per dispatch.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using RalveZa;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class EnableEntitySelectionControllerSignal : Signal<PlayerStateModel> { }
}
