/*
 * Builds every CardType from a JSON array on Awake, keeps them in array order, and offers lookup
 * by id.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// CardTypeの配列をコンテナに格納
/// </summary>
public class CardTypeContainer : MonoBehaviour
{
	
	/// <summary>データを格納したJSON</summary>
	public TextAsset json;
	
	private CardType[] all;
	
	/// <summary>
	/// Awake
	/// </summary>
	private void Awake ()
	{
		all = ((IList<object>)Json.Deserialize (json.text))
			.Cast<IDictionary<string, object>> ()
				.Select (x => new CardType (x))
					.ToArray ();
	}

	
	public IEnumerable<CardType> All {
		get {
			return all;
		}
	}
	
	/// <summary>
	/// Linear search that returns null for an unknown id, and the first match if ids repeat.
	/// </summary>
	public CardType Get (string id)
	{
		return all.FirstOrDefault (x => x.Id == id);
	}
	
}
