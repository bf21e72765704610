/*
 * Fills one stat row with its icons and labels and returns the height the row ends up using.
 */
using UnityEngine;

namespace RalveZa {

public class UnitStatCellView : MonoBehaviour {
    public UISprite mainIcon;
    public LocalizedLabel mainStatValue;
    public LocalizedLabel title;
    public LocalizedLabel description;
    public UISprite descriptionSprite;
    public StatModificationView statMod;
    public UIGrid extraEffectGrid;
    public UIWidget widget;
    public float descHeight = 55f;

    public int Init(string mainSpriteName, int mainStatIn, string titleIn, string descriptionIn, string descriptionSpriteName) {
        mainIcon.spriteName = mainSpriteName;
        mainStatValue.SetLabel(mainStatIn.ToString());
        title.SetLabel(titleIn);
        description.SetLabel(descriptionIn);
        
        // With no sprite name the description sprite is disabled; a name only changes the sprite
        // and does not re-enable it.
        if (string.IsNullOrEmpty(descriptionSpriteName)) {
            descriptionSprite.enabled = false;
        } else {
            descriptionSprite.spriteName = descriptionSpriteName;
        }

        // With no description, the extra-effect grid moves up by descHeight into the space the
        // text would take.
        if (string.IsNullOrEmpty(descriptionIn)) {
            Vector3 descriptionPosition = extraEffectGrid.transform.localPosition;
            extraEffectGrid.transform.localPosition = new Vector3(descriptionPosition.x, descriptionPosition.y + descHeight);
        }

        // Widget height less descHeight when there is no description: 200 and 55 give 145; with a
        // description, 200.
        return (widget.height - (string.IsNullOrEmpty(descriptionIn) ? (int)descHeight : 0));
    }    
}

} // namespace RalveZa
