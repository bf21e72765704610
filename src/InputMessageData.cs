using System.Collections.Generic;

using UnityEngine;

using strange.extensions.pool.api;

namespace RalveZa
{
    /**
     * A wrapper for the parameters and other data accompanying
     * the various input events. This class is pooled.
     *
     * Once the data has been used elsewhere call Release() do not reference it again
     * */
    public class InputMessageData : IPoolable
    {
        public IInputService inputService { get; set; }

        public GameObject targetGameObject;
        public List<GameObject> additionalGameObjects;
        public object paramObj;
        public bool state;
        public float delta;
        public Vector2 delta2;
        public GameObject obj;
        public KeyCode key;
        public MessageDataType messageDataType;
        public Gesture gesture;

        /// <summary>
        /// Counts the current holders. When it drops back to zero, the object returns to the input
        /// service pool.
        /// </summary>
        protected int retainCount = 0;

        public InputMessageData()
        {
        }

        /// <summary>
        /// Resets fields before the object is reused. additionalGameObjects and messageDataType are
        /// not cleared here.
        /// </summary>
        public void Restore()
        {
            targetGameObject = null;
            paramObj = null;
            gesture = null;
            state = false;
            delta = 0;
            delta2 = Vector2.zero;
            obj = null;
            key = KeyCode.None;
        }

        public void Retain()
        {
            retainCount++;
        }

        /// <summary>
        /// Each Release must match one Retain. An extra Release makes the count go negative, so the
        /// object is never returned to the pool.
        /// </summary>
        public void Release()
        {
            retainCount--;
            if (retainCount == 0)
            {
                inputService.ReleaseInputData(this);
            }
        }

        public bool retain
        {
            get
            {
                return retainCount > 0;
            }
        }
    }
}
