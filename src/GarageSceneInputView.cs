/*
 * Turns a scene click into a raycast from the garage camera through the last touch position,
 * reaching up to 100 units and hitting only layers in garageSceneMask. It sends OnClick to the
 * first collider hit; a miss does nothing.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class GarageSceneInputView : View
    {
        public LayerMask garageSceneMask;
        public InputDetectable inputDetectable;
        public GestureDetectable gestureDetectable;

        public void OnSceneClick(InputDetectable input)
        {
            Ray inputRay = UIScenePrefabRefs.instance.garageSceneView.garageCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            RaycastHit hitInfo = new RaycastHit();
            if (Physics.Raycast(inputRay, out hitInfo, 100, garageSceneMask))
            {
                var go = hitInfo.collider.gameObject;
                // DontRequireReceiver lets the hit object lack an OnClick handler without an error
                // being raised.
                go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
