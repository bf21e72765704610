/*
 * Shows an icon and a localized label. Callers pass an icon sprite name first and the label key
 * second.
 */
using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(AnimatedPresentableView))]
    public class UnitMoreInfoChassisInfoView : MonoBehaviour
    {
        public UISprite iconSprite;
        public LocalizedLabel nameLabel;

        public void Init(string name, string type)
        {
            iconSprite.spriteName = name;
            nameLabel.SetLabel(type);
        }
    }
}
