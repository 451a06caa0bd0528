/*
 * Builds a card ability whose base Ratio comes from the integer "ratio" entry in the card data. On
 * top of keeping the card model's Ratio current, ToAbility also keeps a game-wide critical chance
 * value up to date. That shared value holds the sum of this card's share and the shares of others.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UniRx;

public class CardAbilityCriticalChance : CardAbilityTypeBase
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

	public CardAbilityCriticalChance(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.criticalchance");
	}

	public override string GetLocalization()
	{
		return localization;
	}

	public override IAbility ToAbility(CardModel cardModel)
	{
		// The shared value is fetched once here and kept by the callback, so it must already exist
		// when the ability is created.
		ReactiveProperty<double> cardAbilityCriticalChance = GameModel.Current.AbilityLogicService.cardAbilityCriticalChance;
		cardModel.Level.Subscribe(delegate(int lv)
		{
			// Changes the shared value by the difference only, so other cards' shares stay in it.
			double lastRatio = cardModel.Ratio;
			cardModel.Ratio = CalculatorContainer.CardRatio(lv, Ratio);
			// A level change that moves the ratio from 3 to 5 adds 2 to the shared value.
			cardAbilityCriticalChance.Value += cardModel.Ratio - lastRatio;
		}).AddTo(base.Disposables);
		return AbilityCardIncreaseCriticalChance.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable(), () => cardModel.Level.Value);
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
