/*
 * Typed StrangeIoC signal whose listeners receive an int, bool, EBoosterRewardType and bool.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class SetupBoostRewardButtonSignal : Signal<int, bool, EBoosterRewardType, bool>{}
}
