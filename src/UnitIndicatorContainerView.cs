/*
 * Holds a unit's VIP icons, occupancy icon and effective-attack animator for other code to drive.
 */
using UnityEngine;
using strange.extensions.mediation.impl;


namespace RalveZa
{
    public class UnitIndicatorContainerView : View
    {
        public GameObject vipIconEnemy;
        public GameObject vipIcon;
        public UISprite unitOccupancyIcon;
        public Animator effectiveAttackAnimator;
    }
}
