/*
 * Plus-button sizes, numbered 0 to 3 from SIZE_SMALL to SIZE_STANDARD.
 */
using UnityEngine;

public enum AN_PlusBtnSize
{
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}
