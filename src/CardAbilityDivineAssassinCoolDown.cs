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

public class CardAbilityDivineAssassinCoolDown : CardAbilityTypeBase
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

	public CardAbilityDivineAssassinCoolDown(IDictionary<string, object> source, object context)
	{
		Ratio = source.GetInt32("ratio");
		localization = Localization.Current.Get("card.common.divineassassin.cooldown");
	}

	public override string GetLocalization()
	{
		return localization;
	}

	public override IAbility ToAbility(CardModel cardModel)
	{
		// The shared value is captured once when the ability is created, so the service must be
		// set up by then.
		ReactiveProperty<double> divineAssassinCooldown = GameModel.Current.SkillCooldownService.divineAssassinCooldown;
		cardModel.Level.Subscribe(delegate(int lv)
		{
			cardModel.Ratio = CalculatorContainer.CardRatio(lv, Ratio);
			// Assigns rather than adds, so the shared value holds this card's latest ratio, not a
			// running total.
			divineAssassinCooldown.Value = cardModel.Ratio;
		}).AddTo(base.Disposables);
		return AbilityCardDivineAssassinCoolDown.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable());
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
