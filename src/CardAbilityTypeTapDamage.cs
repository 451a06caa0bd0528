using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UniRx;

/// <summary>
/// Builds a card ability whose base Ratio comes from the integer "ratio" entry in the card data.
/// ToAbility keeps the card model's Ratio in step with the card level. Each change is also fed into
/// a game-wide tap multiplier as a difference, so other contributions to that multiplier stay in
/// it. The returned ability reads the Ratio and the level live.
/// </summary>
public class CardAbilityTypeTapDamage : CardAbilityTypeBase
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

	public CardAbilityTypeTapDamage(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.tapdamage");
	}

	public override string GetLocalization()
	{
		return localization;
	}

	public override IAbility ToAbility(CardModel cardModel)
	{
		double lastRatio = 0.0;
		ReactiveProperty<double> tapAbilityMultiplier = GameModel.Current.AbilityLogicService.tapAbilityMultiplier;
		cardModel.Level.Subscribe(delegate(int lv)
		{
			// lastRatio is declared outside the callback but is reset on every call, so each step
			// adds only the change since the previous level.
			lastRatio = cardModel.Ratio;
			cardModel.Ratio = CalculatorContainer.CardRatio(lv, Ratio);
			// For example, a ratio that moves from 4 to 6 adds 2 to the multiplier, and a drop
			// from 6 to 4 takes 2 away.
			tapAbilityMultiplier.Value += cardModel.Ratio - lastRatio;
		}).AddTo(base.Disposables);
		return AbilityCardIncreaseTapDamage.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable(), () => cardModel.Level.Value);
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
