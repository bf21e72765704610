/*
 * Typed StrangeIoC signal whose listeners receive one MatchModel per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class InitMatchSceneCompleteSignal : Signal<MatchModel>{}
}
