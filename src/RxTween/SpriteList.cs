/*
 * Read-only asset that exposes its serialized sprites as a list in array order. Reads go straight
 * to the array, so empty slots show up as null entries, and every mutating interface member throws
 * NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RxTween
{
[CreateAssetMenu (menuName = "Sprite Containers/Sprite List", order = 0)]
public class SpriteList : SpriteContainerBase, IList<Sprite>
{
	bool ICollection<Sprite>.IsReadOnly { get { return true; } }
	Sprite IList<Sprite>.this [int index] { get { return this[index]; } set { throw new System.NotSupportedException ("SpriteList is read-only."); } }
	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}

	void ICollection<Sprite>.Add (Sprite item)
	{
		throw new System.NotSupportedException ("SpriteList is read-only.");
	}

	void IList<Sprite>.Insert (int index, Sprite item)
	{
		throw new System.NotSupportedException ("SpriteList is read-only.");
	}

	bool ICollection<Sprite>.Remove (Sprite item)
	{
		throw new System.NotSupportedException ("SpriteList is read-only.");
	}

	void IList<Sprite>.RemoveAt (int index)
	{
		throw new System.NotSupportedException ("SpriteList is read-only.");
	}

	void ICollection<Sprite>.Clear ()
	{
		throw new System.NotSupportedException ("SpriteList is read-only.");
	}

	/// <summary>
	/// Indexes the array directly, so an out-of-range index throws IndexOutOfRangeException.
	/// </summary>
	public Sprite this [int index] { get { return sprites [index]; } }
	public int Count { get { return sprites.Length; } }

	public IEnumerator<Sprite> GetEnumerator ()
	{
		// Yields every slot, null ones included, so the item count matches Count.
		foreach (var sprite in sprites) {
			yield return sprite;
		}
	}

	public bool Contains (Sprite item)
	{
		return sprites.Contains (item);
	}

	public int IndexOf (Sprite item)
	{
		// Returns -1 when the sprite is absent, and the first index when the sprite appears more
		// than once.
		return System.Array.IndexOf (sprites, item);
	}

	public void CopyTo (Sprite [] array, int arrayIndex)
	{
		// The destination needs room for Count items from arrayIndex onward, or the copy throws.
		sprites.CopyTo (array, arrayIndex);
	}
}
}
