/*
 * Card ability type whose strength follows the card's level. Each level emission recomputes
 * cardModel.Ratio from the level and the base ratio read from data. The returned ability reads
 * that value on demand and signals on each level change. Serialize writes nothing of its own.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class CardAbilityBerserkChariotCoolDown : CardAbilityTypeBase {
				
	public CardAbilityBerserkChariotCoolDown (IDictionary<string,object> source, object context)
	{
		Ratio = source.GetInt32 ("ratio");
		
		// アビリティ倍率の説明文
		localization = Localization.Current.Get ("card.common.berserkchariotcooldown");
	}
	
	string localization { get; set; }
			
	public override string GetLocalization ()
	{
		return localization;
	}
	
	public override IAbility ToAbility(CardModel cardModel)
	{		
		cardModel.Level
			.Subscribe(lv=>{
				cardModel.Ratio = CalculatorContainer.CardRatio(lv, Ratio);
			})
			.AddTo(Disposables);
		
		return AbilityCardBerserkChariotCoolDown.Create(() => cardModel.Ratio, () => cardModel.Level.AsUnitObservable());
	}

	public override object Serialize (object context)
	{
		return new Dictionary<string, object> ();
	}

	public override string ToString ()
	{
		return string.Format (localization, Ratio);
	}
		
	public float Ratio {
		get;
		private set;
	}
}
