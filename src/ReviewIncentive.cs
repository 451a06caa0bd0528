/*
 * Grants 50 diamonds at the UI camera each time the sibling Review emits, whether the value is
 * true or false.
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
		review.FinishedAsObservable().Subscribe(_ => UICameraPresenter.Current.itemTypeBox.CreateRewardDiamond(50, UICameraPresenter.Current.transform)).AddTo(this);
	}
}
