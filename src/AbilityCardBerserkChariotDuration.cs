/*
 * Wraps a percent value and a change stream as an ability, and totals every such ability an owner
 * holds. The private class can only be built through Create. The extension method then picks these
 * instances out of the owner's abilities by their interface type.
 */
using System;
using System.Runtime.CompilerServices;
using UniRx;

public static class AbilityCardBerserkChariotDuration
{
	private class AnonymousAbilityCardBerserkChariotDuration : PercentAbilityBase, IAbilityCardBerserkChariotDuration, IPercentAbility, IAbility
	{
		public AnonymousAbilityCardBerserkChariotDuration(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
			: base(percentValue, abilityChanged)
		{
		}

		public override string ToString()
		{
			return $"CardBerserkChariotDuration +{base.PercentValue:#0}%";
		}
	}

	public static IAbilityCardBerserkChariotDuration Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
	{
		return new AnonymousAbilityCardBerserkChariotDuration(percentValue, abilityChanged);
	}

	public static double GetCardBerserkChariotDuration(this IAbilityOwner abilityOwner)
	{
		double num = 0.0;
		foreach (IAbility ability in abilityOwner.Abilities)
		{
			if (ability is not IAbilityCardBerserkChariotDuration abilityCardBerserkChariotDuration)
			{
				continue;
			}
			num += abilityCardBerserkChariotDuration.PercentValue;
		}
		// Summed percent points become a fraction: abilities at 20 and 5 give 0.25. An owner with
		// no matching ability gives 0, and negative values lower the total.
		return num / 100.0;
	}
}
