/*
 * Wraps a percent value and a change stream as an ability, and totals every such ability an owner
 * holds. The private class can only be built through Create, and the extension method finds these
 * instances by their interface type.
 */
using System;
using System.Runtime.CompilerServices;
using UniRx;

public static class AbilityCardDurationIncrease
{
	private class AnonymousAbilityCardDurationIncrease : PercentAbilityBase, IAbilityCardDurationIncrease, IPercentAbility, IAbility
	{
		public AnonymousAbilityCardDurationIncrease(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
			: base(percentValue, abilityChanged)
		{
		}

		public override string ToString()
		{
			return $"CardDurationIncrease +{base.PercentValue:#0}%";
		}
	}

	public static IAbilityCardDurationIncrease Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
	{
		return new AnonymousAbilityCardDurationIncrease(percentValue, abilityChanged);
	}

	public static double GetCardDurationMultiplier(this IAbilityOwner abilityOwner)
	{
		double num = 0.0;
		foreach (IAbility ability in abilityOwner.Abilities)
		{
			if (ability is not IAbilityCardDurationIncrease abilityCardDurationIncrease)
			{
				continue;
			}
			num += abilityCardDurationIncrease.PercentValue;
		}
		// Returns the summed fraction alone, not one plus it: abilities at 20 and 30 give 0.5, and
		// none gives 0.
		return num / 100.0;
	}
}
