/*
 * Holds the amount label and type sprite of one flying number.
 */
using UnityEngine;

namespace RalveZa
{
    public class FlyingNumberItem : MonoBehaviour
    {
        public LocalizedLabel amountLabel;
        public UISprite typeSprite;
    }
}
