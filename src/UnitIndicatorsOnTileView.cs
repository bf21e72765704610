/*
 * Groups the indicators shown over a unit on its tile and toggles them together through one
 * animator's is_visible flag.
 */
using UnityEngine;

namespace RalveZa
{
    public class UnitIndicatorsOnTileView : MonoBehaviour
    {
        public Animator animator;
        public UnitHealthBarView healthBar;
        public UnitStatusEffectLabelView statusEffectLabel;
        public UnitAttackPreviewIconsOnSelectionView attackPreviewIcons;
        public UnitPointsPreviewView pointsPreview;
        public UnitSpeechIndicatorView speechIndicator;
        public GameObject unitReadyIndicator;

        public void SetVisible(bool visible)
        {
            if (visible)
            {
                gameObject.SetActive(true);
            }
            else
            {
                // Hiding clears the points preview, the attack previews and the speech bubble but
                // leaves the object active, so the hide animation can play.
                pointsPreview.Hide();
                attackPreviewIcons.HidePreviewIcons();
                speechIndicator.SetVisible(false);
            }

            if(gameObject.activeInHierarchy )
                animator.SetBool("is_visible", visible);
        }
    }
}
