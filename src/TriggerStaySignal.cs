/*
 * StrangeIoC signal whose listeners receive one CollisionSignalData with two colliders.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace  RalveZa{
	public class TriggerStaySignal : Signal<CollisionSignalData>{}
}
