/*
 * Fills one extra-effect row with its effect icon, description and stat icon, then returns the
 * widget's height.
 */
using UnityEngine;

namespace RalveZa {

public class UnitStatExtraEffectCellView : MonoBehaviour {
    public UISprite effectIcon;
    public UISprite statIcon;
    public LocalizedLabel description;
    public UIWidget widget;

    public int Init(string effectIconName, string descriptionIn, string statIconName) {
        effectIcon.spriteName = effectIconName;
        description.SetLabel(descriptionIn);
        statIcon.spriteName = statIconName;

        return widget.height;
    }
}

} // namespace RalveZa
