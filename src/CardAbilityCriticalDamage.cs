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

public class CardAbilityCriticalDamage : CardAbilityTypeBase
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

	public CardAbilityCriticalDamage(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.criticaldamage");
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
		// Each delegate is read on call, so the ability reflects the ratio the latest level
		// produced.
		return AbilityCardIncreaseCriticalDamage.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable(), () => cardModel.Level.Value);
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
