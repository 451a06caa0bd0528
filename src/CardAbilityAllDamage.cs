/*
 * Card ability type read from data. Once bound to a card, it keeps the card's all-damage ratio in
 * step with the card's level and folds each change into the shared cardAbilityAllDamage total. The
 * returned ability reads the card's current ratio lazily, through its delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class CardAbilityAllDamage : CardAbilityTypeBase {
	
	private double lastAllDamageRatio;
			
	public CardAbilityAllDamage (IDictionary<string,object> source, object context)
	{
		Ratio = source.GetInt32 ("ratio");
		
		// アビリティ倍率の説明文
		localization = Localization.Current.Get ("card.common.alldamgemultiplier");
	}
	
	string localization { get; set; }
			
	public override string GetLocalization ()
	{
		return localization;
	}
	
	public override IAbility ToAbility(CardModel cardModel)
	{	
		var allDamageRatio = GameModel.Current.AbilityLogicService.cardAbilityAllDamage;
		
		// このアビリティを持ってカードのレベル変化時に動く
		// 基準に、現在のレベルに対するAllDamageを出して、アビリティの値を上書き処理
		// 差分をcardAbilityAllDamageに反映する
		cardModel.Level
			.Subscribe(lv=>{
				// Only the difference is added: going from 10 to 12 adds 2, so repeated level
				// changes don't stack the old value. If the card's ratio starts at 0, the first
				// emission adds its full value.
				lastAllDamageRatio = cardModel.AllDamageRatio;
				cardModel.AllDamageRatio = CalculatorContainer.CardAbilityAllDamageRatio(lv, Ratio);
				allDamageRatio.Value += cardModel.AllDamageRatio - lastAllDamageRatio;
			})
			.AddTo(Disposables);
		
		return AbilityCardIncreaseAllDamage.Create(() => cardModel.AllDamageRatio, () => cardModel.Level.AsUnitObservable());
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
