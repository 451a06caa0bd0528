/*
 * Wraps a percent getter and a change stream into a card ability that raises all damage, and sums
 * such abilities on an owner into one multiplier. Create returns the private PercentAbilityBase
 * subclass typed only as the interface.
 */
using System;
using UnityEngine;
using UniRx;

public static class AbilityCardIncreaseAllDamage {

	private class AnonymousAbilityCardIncreaseAllDamage : PercentAbilityBase, IAbilityCardIncreaseAllDamage
	{
		public AnonymousAbilityCardIncreaseAllDamage(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged) : base(percentValue, abilityChanged)
		{
			
		}
	}
	
	public static IAbilityCardIncreaseAllDamage Create(
			Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
	{
		return new AnonymousAbilityCardIncreaseAllDamage (percentValue, abilityChanged);
	}

	/// <summary>
	/// カード「固有」の攻撃力倍率を計算する
	/// </summary>
	/// <returns>The card all damage multiplier.</returns>
	/// <param name="abilityOwner">Ability owner.</param>
	public static double GetCardAllDamageMultiplier(this IAbilityOwner abilityOwner)
	{
		double f = 0;
		
		foreach (var item in abilityOwner.Abilities) {
			if (item is IAbilityCardIncreaseAllDamage) {
				f += ((IAbilityCardIncreaseAllDamage)item).PercentValue;
			}
		}
		
		// Percent to fraction: abilities worth 20 and 30 sum to 50, returned as 0.5. An owner with
		// no such ability gives 0.
		return f * 0.01;
	}
}
