/*
 * Builds a card ability whose base Ratio comes from the integer "ratio" entry in the card data and
 * whose text comes from a localization key. ToAbility recomputes the card model's Ratio from its
 * level through a subscription held in this object's Disposables. It returns an ability that reads
 * that Ratio and the level changes live.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UniRx;

public class CardAbilityBossHpReduction : CardAbilityTypeBase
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

	public CardAbilityBossHpReduction(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.bosshpreduction");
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
		// Each delegate is read when called, so the ability always sees the Ratio set by the
		// latest level.
		return AbilityCardIncreaseBossHpReduction.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable());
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
