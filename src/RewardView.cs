/*
 * Holds a reward label and texture for other code to set.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class RewardView : View
    {
        public UILabel rewardLabel;
        public UITexture rewardTexture;
    }
}
