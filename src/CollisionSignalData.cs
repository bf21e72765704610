/*
 * Mutable holder pairing two Unity colliders, named collider and trigger, passed as the single
 * argument of the collision and trigger signals.
 */
using UnityEngine;

namespace  RalveZa{
	public class CollisionSignalData
	{
		public CollisionSignalData(Collider collider, Collider trigger)
		{
			this.collider = collider;
			this.trigger = trigger;
		}

		public Collider collider {get;set;}
		public Collider trigger {get;set;}
	}
}
