/*
 * On Awake, parses a JSON text asset into StoryType instances; the asset must be a top-level array
 * of objects. All and Get read the resulting array, so Awake must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

public class StoryTypeContainer : MonoBehaviour
{
	[SerializeField]
	public TextAsset json;

	private StoryType[] all;

	void Awake ()
	{
		all = ((IList<object>)Json.Deserialize(json.text))
						.Cast<IDictionary<string,object>>()
						.Select(x => new StoryType(x))
						.ToArray();
	}

	public IEnumerable<StoryType> All {
		get { return this.all; }
	}

	public StoryType Get (string id)
	{
		// Linear search that returns null for an unknown id.
		return this.all
			.FirstOrDefault (x => x.Id == id);
	}
}
