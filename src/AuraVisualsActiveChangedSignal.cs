/*
 * Typed StrangeIoC signal whose listeners receive an EmittingUnitAuraTuple and a bool.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using RalveZa;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class AuraVisualsActiveChangedSignal : Signal<EmittingUnitAuraTuple, bool>
    {
    };
}
