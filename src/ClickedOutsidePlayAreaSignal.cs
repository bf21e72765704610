/*
 * Parameterless StrangeIoC signal; Dispatch() calls its listeners with no arguments.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using RalveZa;

namespace RalveZa
{
    public class ClickedOutsidePlayAreaSignal : Signal { }
}
