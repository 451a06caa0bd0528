/*
 * Loads stories from the "storys" key, then adds a fresh StoryModel for each story type that has
 * no entry. Any addition is reported through isChanged, which is only ever set to true.
 * AddAsDryRunnable wraps completing a story so it can be checked without being applied.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


public class StoryInventory : CollectionInventoryBase<StoryModel>
{
	public StoryInventory (IDictionary<string, object> source, StoryTypeContainer storyTypeContainer, ref bool isChanged) :
		base (source, "storys", new StoryModel.DeserializationContext (storyTypeContainer))
	{
		StoryTypeContainer = storyTypeContainer;

		if (AddUnownedStorys ()) {
			isChanged = true;
		}
	}
	
	public StoryTypeContainer StoryTypeContainer { get; private set; }
	
	/// <summary>
	/// アイテムをInventoryに反映するのとは別にDryRunが可能なプロセスとして、追加する場合に使います
	/// </summary>
	/// <returns>The as dry runnable.</returns>
	/// <param name="item">Item.</param>
	public IDryRunnable AddAsDryRunnable (System.Func<StoryModel> item)
	{
		// item is evaluated on every run, not once. A locked story fails with "LOCKED" and its
		// condition, and a dry run stops after the check without completing the story.
		return DryRunnable.Create (dryRun => {
			var data = item ();
			if (!Condition.IsFulfilled (data.StoryType.UnlockCondition)) {
				return DryRunResult.Failure ("LOCKED", data.StoryType.UnlockCondition);
			}

			if (!dryRun) {
				data.ForceComplete ();
			}
			
			return DryRunResult.Success ();
		});
	}

	private bool AddUnownedStorys ()
	{
		var result = false;
		
		StoryTypeContainer.All.ForEach (storyType => {
			// Linear scan of the items for each type, comparing StoryType with ==.
			if (!Items.Any (item => item.StoryType == storyType)) {
				Add (new StoryModel (storyType));
				Debug.Log(storyType.Id);
				result = true;
			}
		});
		
		return result;
	}
}
