using UniRx;
using UnityEngine;

/// <summary>
/// Shows the mana saved for a rebirth, then resets the stored count to zero.
/// </summary>
public class RebirthRewardMana : MonoBehaviour
{
	private GameModel gameModel;

	private void Awake ()
	{
		gameModel = GameModel.Current;
	}

	private void Start ()
	{
		var mana = gameModel.Statistics.ManaCount.Value;

		// The rebirth overlay fades out even when there is no mana to show.
		if(RebirthControl.Current != null)
		{
			RebirthControl.Current.FadeOutMove();
		}

		// Nothing saved means nothing to show.
		if(mana == 0)
		{
			Destroy(gameObject);
			return;
		}

		// The two-second wait runs while the rebirth screen fades out; the count is cleared only
		// after the reward object is made.
		Observable.Timer(System.TimeSpan.FromSeconds(2))
			.Subscribe(_ => {
				UICameraPresenter.Current.itemTypeBox.CreateRewardMana(mana);
				gameModel.Statistics.ManaCount.Value = 0;
				Destroy(gameObject);
			})
			.AddTo(this);
	}
}
