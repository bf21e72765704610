/*
 * Typed StrangeIoC signal whose listeners receive one LoginResponseVO per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using RalveZa;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class LoginFailSignal : Signal<LoginResponseVO>{}
}
