/*
 * Empty property attribute with no data, so it only tags a field.
 */
using UnityEngine;

public class AnimatorStateSelector : PropertyAttribute
{


}
