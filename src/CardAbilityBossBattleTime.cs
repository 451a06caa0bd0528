/*
 * Builds a card ability whose base Ratio comes from the integer "ratio" entry in the card data and
 * whose text comes from a localization key. ToAbility recomputes the card model's Ratio from its
 * level through a subscription held in this object's Disposables. It returns an ability that reads
 * that Ratio and the level's change stream live.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UniRx;

public class CardAbilityBossBattleTime : CardAbilityTypeBase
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

	public CardAbilityBossBattleTime(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.bossbattletime");
	}

	public override string GetLocalization()
	{
		return localization;
	}

	public override IAbility ToAbility(CardModel cardModel)
	{
		// Runs on each level value; disposing this object ends the updates, after which
		// cardModel.Ratio keeps its last result.
		cardModel.Level.Subscribe(delegate(int lv)
		{
			cardModel.Ratio = CalculatorContainer.CardRatio(lv, Ratio);
		}).AddTo(base.Disposables);
		return AbilityCardIncreaseBossBattleTime.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable());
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
