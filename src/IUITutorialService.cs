/*
 * Declares tutorial UI guidance. It can point at a transform or at screen coordinates with a
 * direction and localization key. It can also set visual or button states by string, for one
 * object or all buttons, remove pointers and messages, and scroll to an index or object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RalveZa
{
    public interface IUITutorialService
    {
        void PointAtUI(Transform other, string direction, string locKey);
        void PointAtXY(string direction, string locKey, float posX, float posY);

        void SetVisualState(GameObject go, string state);

        void SetButtonState(GameObject go, string state);

        void SetAllButtonsState(string state);

        void RemovePointAtUI(Transform other);

        void RemovePointAtXY();

        void ResetVisualState(GameObject go);

        void RemoveTutorialMessage();

        void SetScrollerToIndex(GameObject go, int index);
        void SetScrollerToObject(GameObject go, GameObject targetObject);
    }
}
