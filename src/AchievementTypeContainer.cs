/*
 * Loads achievement groups from a JSON asset on Awake. The "list.names" list gives the ids, and
 * each id's own list becomes one AchievementBox, kept in that order.
 */
using System.Linq;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class AchievementTypeContainer : MonoBehaviour
{
	public TextAsset json;
	
	private AchievementBox[] box;

	private void Awake ()
	{
		var dict = (IDictionary<string, object>)Json.Deserialize (json.text);
		
		// 要素がデータに依存するのでAwake時に生成
		var names = dict.GetList ("list.names").Cast<string> ().ToArray ();
		box = names
			.Select (id => new AchievementBox (dict.GetList (id).ToList (), id)).ToArray ();
	}

	public IEnumerable<AchievementBox> Box {
		get {
			return box;
		}
	}

	public AchievementBox GetBox (string id)
	{
		// Returns null for an unknown id, and the first match if ids repeat.
		return box.FirstOrDefault (x => x.Id == id);
	}
}
