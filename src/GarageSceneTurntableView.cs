/*
 * Spins a turntable around its vertical axis from horizontal drag input, with momentum after
 * release. While dragging, each movement adds velocity in proportion to the screen-relative
 * distance, clamped to maxVelocity, and Update applies the velocity along with friction. On
 * release, the velocity at that moment is scaled by releaseVelocityFalloffCurve over
 * releaseVelocityFalloffTime seconds, after which rotation stops. When neither dragging nor
 * releasing, Update does nothing.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class GarageSceneTurntableView : View
    {
        public Transform turnTableTransform;

        [Range(0, 600)] public float dragPower = 300;

        [Range(0, 600)] public float maxVelocity = 200;
        [Range(0, 200)] public float friction = 80;

        public AnimationCurve releaseVelocityFalloffCurve;
        [Range(0, 5)] public float releaseVelocityFalloffTime = 0.4f; // sec

        bool isDragging;
        float currentVelocity;
        bool dragEnded;
        float releaseVelocity;
        float timePassedSinceRelease;

        Vector2 prevPosition;
        
        public void OnDragStart(Vector2 startPos, Vector2 dragDelta)
        {
            isDragging = true;
            dragEnded = false;

            prevPosition = startPos;
        }

        public void OnDrag(Vector2 position, Vector2 dragDelta)
        {
            isDragging = true;
            dragEnded = false; // in case we quickly start dragging again

            // The incoming delta is replaced by the distance from the previously recorded
            // position, so movement is measured consistently between calls.
            dragDelta = position - prevPosition;
            float dragDistanceX = dragDelta.x / Screen.width;
            // Dividing by the screen width makes the speed resolution-independent. A 50-pixel drag
            // on a 1000-pixel screen gives 0.05 × -300 = -15 degrees per second added.
            currentVelocity += dragDistanceX * -dragPower;
            
            prevPosition = position;
            
            // Keeps the sign but caps the magnitude at maxVelocity, so at most ±200 with the
            // defaults.
            currentVelocity = Mathf.Sign(currentVelocity) * Mathf.Min(maxVelocity, Mathf.Abs(currentVelocity));
        }

        public void OnDragEnded(Vector2 endPos, Vector2 dragDelta)
        {
            timePassedSinceRelease = 0;
            releaseVelocity = currentVelocity;
            // currentVelocity is zeroed here, but during the release phase Update recomputes it
            // from releaseVelocity each frame.
            currentVelocity = 0;
            dragEnded = true;
            isDragging = false;
        }
        
        void Update()
        {
            if (!isDragging && !dragEnded)
            {
                return;
            }

            if (dragEnded)
            {
                // Time is normalized to the 0 to 1 range of the curve. For example, 0.2 seconds
                // into a 0.4-second falloff evaluates the curve at 0.5.
                float normalizedReleaseTime = timePassedSinceRelease / releaseVelocityFalloffTime;
                float curveMultiplier = releaseVelocityFalloffCurve.Evaluate(normalizedReleaseTime);
                currentVelocity = releaseVelocity * curveMultiplier;

                timePassedSinceRelease += Time.deltaTime;
                if (timePassedSinceRelease >= releaseVelocityFalloffTime)
                {
                    // Once the falloff time has passed, the release phase ends and the early
                    // return above stops all further rotation.
                    dragEnded = false;
                }
            }

            // Friction applies only while dragging; after release the falloff curve alone controls
            // the slowdown.
            bool applyFriction = isDragging; 
            ApplyVelocity(applyFriction);
        }

        void ApplyVelocity(bool applyFriction)
        {
            // Velocity is in degrees per second around world up, through the turntable's own
            // position.
            turnTableTransform.RotateAround(turnTableTransform.position, Vector3.up, currentVelocity * Time.deltaTime);
            if (applyFriction)
            {
                // Friction moves the velocity toward zero by friction × deltaTime each frame,
                // opposing its current sign.
                currentVelocity += Mathf.Sign(-currentVelocity) * friction * Time.deltaTime;
            }
        }
    }
}
