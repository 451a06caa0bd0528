/*
 * Grants 50 diamonds at the UI camera when the sibling Review reports that the player rated the
 * game.
 */
using UniRx;
using ObdeNex.AttributeLoader;

public class ReviewIncentive : AttributeLoaderBaseBehaviour
{
	[CurrentComponent]
	Review review;

	// Use this for initialization
	void Start ()
	{
		review.FinishedAsObservable().Where(rated => rated).Subscribe(_ => UICameraPresenter.Current.itemTypeBox.CreateRewardDiamond(50, UICameraPresenter.Current.transform)).AddTo(this);
	}
}
