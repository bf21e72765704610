/*
 * Ties the GameObject's active state to this component's enable and disable callbacks.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class LoadingView : View
    {
        protected void OnEnable()
        {
            gameObject.SetActive(true);
        }

        protected void OnDisable()
        {
            gameObject.SetActive(false);
        }
    }
}
