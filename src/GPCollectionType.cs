/*
 * Collection scope with GLOBAL as 0 and FRIENDS as 1, the reverse of GK_CollectionType.
 */
using UnityEngine;

public enum GPCollectionType
{
	GLOBAL,
	FRIENDS
}
