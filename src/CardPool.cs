/*
 * Holds the card ids of a draw table, read once on Awake from the "cards" list of a JSON asset.
 * Cards is null until Awake has run.
 */
using System.Linq;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// カード抽選テーブル
/// </summary>
public class CardPool : MonoBehaviour
{

	public TextAsset json;

	private string[] cards;
	
	/// <summary>
	/// Awake
	/// </summary>
	private void Awake ()
	{
		var dict = (IDictionary<string, object>)Json.Deserialize (json.text);
		cards = dict.GetList ("cards").Cast<string> ().ToArray ();
	}

	public string[] Cards {
		get {
			return cards;
		}
	}

}
