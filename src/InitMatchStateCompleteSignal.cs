/*
 * Typed StrangeIoC signal whose listeners receive one MatchStateModel per dispatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class InitMatchStateCompleteSignal : Signal<MatchStateModel>{}
}
