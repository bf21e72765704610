/*
 * StrangeIoC signal whose single argument is a CollisionSignalData holding two colliders.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace  RalveZa{
	public class CollisionEnterSignal : Signal<CollisionSignalData>{}
}
