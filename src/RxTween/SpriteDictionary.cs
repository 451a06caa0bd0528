/*
 * Read-only asset that exposes its serialized sprites as a name-to-sprite dictionary. OnEnable
 * builds a lookup table from the array, and every read member forwards to that table. Every
 * mutating interface member throws NotSupportedException, and IsReadOnly reports true. The table
 * field is null until OnEnable has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RxTween
{
[CreateAssetMenu(menuName = "Sprite Containers/Sprite Dictionary", order = 1)]
public class SpriteDictionary : SpriteContainerBase, IDictionary<string, Sprite>
{
	/// <summary>
	/// Built from sprites in OnEnable and not kept in step with later changes to the array.
	/// </summary>
	Dictionary<string, Sprite> dict;
	bool ICollection<KeyValuePair<string, Sprite>>.IsReadOnly { get { return true; } }
	/// <summary>
	/// Reads go to the public indexer, which has no setter of its own.
	/// </summary>
	Sprite IDictionary<string, Sprite>.this [string key] { get { return this [key]; } set { throw new System.NotSupportedException ("SpriteDictionary is read-only."); } }
	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}
	bool ICollection<KeyValuePair<string, Sprite>>.Contains (KeyValuePair<string, Sprite> item)
	{
		// This uses Dictionary's ICollection implementation, so a pair matches only when both the
		// name and the sprite are equal.
		return dict.Contains (item);
	}

	void ICollection<KeyValuePair<string, Sprite>>.CopyTo (KeyValuePair<string, Sprite> [] array, int arrayIndex)
	{
		((ICollection<KeyValuePair<string, Sprite>>)dict).CopyTo (array, arrayIndex);
	}

	void ICollection<KeyValuePair<string, Sprite>>.Add (KeyValuePair<string, Sprite> item)
	{
		throw new System.NotSupportedException ("SpriteDictionary is read-only.");
	}

	void IDictionary<string, Sprite>.Add (string key, Sprite value)
	{
		throw new System.NotSupportedException ("SpriteDictionary is read-only.");
	}

	bool ICollection<KeyValuePair<string, Sprite>>.Remove (KeyValuePair<string, Sprite> item)
	{
		throw new System.NotSupportedException ("SpriteDictionary is read-only.");
	}

	bool IDictionary<string, Sprite>.Remove (string key)
	{
		throw new System.NotSupportedException ("SpriteDictionary is read-only.");
	}

	void ICollection<KeyValuePair<string, Sprite>>.Clear ()
	{
		throw new System.NotSupportedException ("SpriteDictionary is read-only.");
	}

	public int Count { get { return dict.Count; } }
	public ICollection<string> Keys { get { return dict.Keys; } }
	public ICollection<Sprite> Values { get { return dict.Values; } }
	/// <summary>
	/// A name that is not present throws KeyNotFoundException, while TryGetValue reports a miss
	/// without throwing.
	/// </summary>
	public Sprite this [string key] { get { return dict [key]; } }

	public IEnumerator<KeyValuePair<string, Sprite>> GetEnumerator ()
	{
		return dict.GetEnumerator ();
	}

	public bool ContainsKey (string key)
	{
		return dict.ContainsKey (key);
	}

	public bool TryGetValue (string key, out Sprite value)
	{
		return dict.TryGetValue (key, out value);
	}

	/// <summary>
	/// Rebuilt on each asset load; an empty slot is skipped and of two sprites with the same name
	/// the first is kept.
	/// </summary>
	protected void OnEnable ()
	{
		// The array [hero A, empty, hero B, tree C] yields { "hero": A, "tree": C }. Names are
		// compared with the default case-sensitive string comparison.
		dict = sprites.Where (x => x != null).GroupBy (x => x.name).ToDictionary (g => g.Key, g => g.First ());
	}
}
}
