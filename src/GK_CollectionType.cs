/*
 * Collection scope with FRIENDS as 0 and GLOBAL as 1, the reverse of GPCollectionType.
 */
using UnityEngine;

public enum GK_CollectionType
{
	FRIENDS,
	GLOBAL
}
