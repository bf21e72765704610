/*
 * Holds inspector-assigned references to the navigation controller, back button, main container,
 * user profile view and tap collider.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UISceneView : View
    {
        public UINavigationController navigationController;
	    public GameObject backButton;
        public GameObject mainContainer;
        public UserProfileView userProfile;
        public InputDetectable tapGiantCollider;
    }
}
