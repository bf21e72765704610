/*
 * Property attribute with no fields; its constructor does nothing.
 */
using UnityEngine;

public class EnumFlags : PropertyAttribute {

	public EnumFlags()
	{

	}
}
