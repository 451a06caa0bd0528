/*
 * Parses one card definition from a JSON dictionary. Each entry of its "ability_type" list is
 * deserialized into a CardAbilityTypeBase through the shared serializer.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// カードのタイプ
/// </summary>
public class CardType: IIdInfo
{
	public CardType (IDictionary<string, object> source)
	{
		Id = source.GetString ("id");
		Icon = source.GetString ("icon");
		MaxLevel = source.GetInt32 ("max_level");
		Cost1 = source.GetSingle ("cost1");
		Cost2 = source.GetSingle ("cost2");

		// Every list element must be a dictionary, since the cast throws on anything else. The
		// array keeps the JSON order.
		AbilityTypes = source
			.GetListOrDefault ("ability_type")
			.Cast<IDictionary<string, object>>()
			.Select (x => Constants.Serializer.Deserialize<CardAbilityTypeBase> (x, null))
			.ToArray ();
	}

	public string Id { get; private set; }

	public string Icon { get; private set; }

	public int MaxLevel { get; private set; }
	
	public float Cost1 { get; private set; }

	public float Cost2 { get; private set; }

	public CardAbilityTypeBase[] AbilityTypes { get; private set; }

}
