/*
 * Typed StrangeIoC signal whose listeners receive one TurboAuthProvider value per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using RalveZa;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class LoginSignal : Signal<TurboAuthProvider>{}
}
