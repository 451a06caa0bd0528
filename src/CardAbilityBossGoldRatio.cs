/*
 * Builds a card ability whose base Ratio comes from the integer "ratio" entry in the card data and
 * whose text comes from a localization key. ToAbility recomputes the card model's Ratio on each
 * level through a subscription held in Disposables. It returns an ability that reads the Ratio,
 * the level changes and the current level live.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UniRx;

public class CardAbilityBossGoldRatio : CardAbilityTypeBase
{
	private string localization
	{
		get;
		set;
	}

	public float Ratio
	{
		get;
		private set;
	}

	public CardAbilityBossGoldRatio(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.bossgoldratio");
	}

	public override string GetLocalization()
	{
		return localization;
	}

	public override IAbility ToAbility(CardModel cardModel)
	{
		cardModel.Level.Subscribe(delegate(int lv)
		{
			cardModel.Ratio = CalculatorContainer.CardRatio(lv, Ratio);
		}).AddTo(base.Disposables);
		// The third delegate gives the ability the card's current level as well as its ratio.
		return AbilityCardIncreaseBossGoldRatio.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable(), () => cardModel.Level.Value);
	}

	public override object Serialize(object context)
	{
		return new Dictionary<string, object>();
	}

	public override string ToString()
	{
		return string.Format(localization, Ratio);
	}
}
