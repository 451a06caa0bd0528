/*
 * Builds a card ability whose base Ratio comes from the integer "ratio" entry in the card data.
 * ToAbility keeps the card model's Ratio in step with the card level. It also copies that Ratio
 * into a shared cooldown value held by the skill cooldown service. The returned ability reads the
 * same Ratio live.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UniRx;

public class CardAbilityThunderboltCoolDown : CardAbilityTypeBase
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

	public CardAbilityThunderboltCoolDown(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.thunderbolt.cooldown");
	}

	public override string GetLocalization()
	{
		return localization;
	}

	public override IAbility ToAbility(CardModel cardModel)
	{
		// The shared value is captured once at creation, so the service must be set up before this
		// call.
		ReactiveProperty<double> thunderboltCooldown = GameModel.Current.SkillCooldownService.thunderboltCooldown;
		cardModel.Level.Subscribe(delegate(int lv)
		{
			cardModel.Ratio = CalculatorContainer.CardRatio(lv, Ratio);
			// Overwrites the shared value with this card's latest ratio instead of adding to it,
			// so the shared value never holds a sum.
			thunderboltCooldown.Value = cardModel.Ratio;
		}).AddTo(base.Disposables);
		return AbilityCardThunderboltCoolDown.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable());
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
