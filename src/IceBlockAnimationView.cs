/*
 * On Awake, shows only the first of three ice block objects and hides the other two.
 */
using UnityEngine;

using strange.extensions.mediation.impl;
using strange.extensions.injector.api;

namespace RalveZa {
    public class IceBlockAnimationView : MonoBehaviour
    {
        /// <summary>
        /// All three references must be assigned in the inspector, because Awake uses each one.
        /// </summary>
        public GameObject IceBlock1;
        public GameObject IceBlock2;
        public GameObject IceBlock3;

        // Use this for initialization
        void Awake()
        {
            IceBlock1.SetActive(true);
            IceBlock2.SetActive(false);
            IceBlock3.SetActive(false);
        }
    }
}
