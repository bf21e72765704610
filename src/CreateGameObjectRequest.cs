/*
 * Carries a model together with the options for creating its GameObject: an optional owner
 * transform, initial visibility, a match-setup flag and a starting position. Model, owner and
 * visibility are fixed at construction, while the created object, the position and the player flag
 * can be set later.
 */
using UnityEngine;

namespace RalveZa
{
	public class CreateGameObjectRequest<T>	where T : IModel
	{
		public T modelInstance { get; private set; }

		public Transform ownerTransform { get; private set; }
	 
		public GameObject createdGameObject { get; set; }
	
		public bool initialVisibility { get; private set; }
	 
		public Vector3 initialPosition { get; set; }

		public bool isCurrentPlayer { get; set; }
		public bool isMatchSetup { get; set; }
		
		public CreateGameObjectRequest(T modelInstance, bool initialVisibility = true, bool matchSetup = false)
		{
			this.modelInstance = modelInstance;
			this.initialVisibility = initialVisibility;
			// Both constructors start the position at (90000, 90000, 90000) unless a caller sets
			// initialPosition afterwards.
			this.initialPosition = Vector3.one * 90000;
			this.ownerTransform = null;
			isMatchSetup = matchSetup;
		}

		public CreateGameObjectRequest(T modelInstance, Transform transform, bool initialVisibility = true, bool matchSetup = false)
		{
			this.modelInstance = modelInstance;
			this.initialVisibility = initialVisibility;
			this.initialPosition = Vector3.one * 90000;
			this.ownerTransform = transform;
			isMatchSetup = matchSetup;
		}

	}
}
