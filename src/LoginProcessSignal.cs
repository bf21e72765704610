/*
 * Typed StrangeIoC signal whose listeners receive a single bool per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using RalveZa;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class LoginProcessSignal : Signal<bool>{}
}
