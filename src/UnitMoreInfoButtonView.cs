/*
 * Holds the skin id a more-info button stands for and exposes its InputDetectable. The serialized
 * reference is used when set, with GetComponent as the fallback.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    [RequireComponent(typeof(InputDetectable))]
    public class UnitMoreInfoButtonView : View
    {
        /// <summary>
        /// NonSerialized, so the id is only set at runtime through Init and is not saved with the
        /// scene.
        /// </summary>
        [System.NonSerialized]
        public string skinId;
        
        [SerializeField] InputDetectable _inputDetectable;

        public InputDetectable inputDetectable
        {
            get
            {
                if (_inputDetectable == null)
                {
                    _inputDetectable = GetComponent<InputDetectable>();
                }
                return _inputDetectable;
            }
        }

        public void Init(string skinId)
        {
            this.skinId = skinId;
        }
    }
}
