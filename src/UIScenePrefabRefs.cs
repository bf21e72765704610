/*
 * Publishes itself through the static instance on Awake and finds the garage and gacha scene views
 * among its direct children at the same time. When several of these objects awake, the last one
 * wins.
 */
using UnityEngine;

namespace RalveZa
{
    public class UIScenePrefabRefs : MonoBehaviour
    {
        public static UIScenePrefabRefs instance
        {
            get;
            private set;
        }
        public GarageSceneView garageSceneView
        {
            get;
            private set;
        }

		public GachaSceneView gachaSceneView
		{
			get;
			private set;
		}

        void Awake()
        {
            instance = this;

            // Only direct children are searched; nested objects are not.
            garageSceneView = this.FindComponentInDirectChildren<GarageSceneView>();
            gachaSceneView = this.FindComponentInDirectChildren<GachaSceneView>();
        }

        /// <summary>
        /// Returns the first direct child, in transform order, that carries a T, or null when none
        /// does.
        /// </summary>
        T FindComponentInDirectChildren<T>() where T: MonoBehaviour
        {
            foreach (Transform child in this.transform)
            {
                T component = child.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }
    }
}
