/*
 * Tilts this object about the world X axis each frame so that its X Euler angle follows the main
 * camera's pitch. It looks up Camera.main again on every call.
 */
using UnityEngine;

namespace RalveZa
{
    public class Billboard : MonoBehaviour
    {
        private Camera _referenceCamera;

        private void Awake()
        {
            if (_referenceCamera == false)
            {
                _referenceCamera = Camera.main;
            }

            RotateBillboard();
        }

        private void Update()
        {
            RotateBillboard();
        }

        private void RotateBillboard()
        {
            _referenceCamera = Camera.main;

            // With no camera tagged as main, the object keeps its current tilt.
            if (_referenceCamera == null)
                return;

            var deltaAngle = _referenceCamera.transform.eulerAngles.x - transform.eulerAngles.x;

            if (deltaAngle == 0.0f)
                return;

            transform.RotateAround(transform.position, Vector3.right, deltaAngle);
        }
    }
}
