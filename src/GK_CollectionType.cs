/*
 * Collection scopes where GLOBAL is 1 and FRIENDS is 0, the reverse of GPCollectionType.
 */
using UnityEngine;





public enum GK_CollectionType {
	GLOBAL = 1,
	FRIENDS = 0,
}
