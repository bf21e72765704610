/*
 * Typed StrangeIoC signal whose listeners receive one MatchVO per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class LoadMatchSceneBeginSignal : Signal<MatchVO>{}
}
