/*
 * Wraps a percent value and a change stream as an ability, and totals every such ability an owner
 * holds. The private class can only be built through Create. The extension method then picks these
 * instances out of the owner's abilities by their interface type.
 */
using System;
using System.Runtime.CompilerServices;
using UniRx;

public static class AbilityCardDivineAssassinDuration
{
	private class AnonymousAbilityCardDivineAssassinDuration : PercentAbilityBase, IAbilityCardDivineAssassinDuration, IPercentAbility, IAbility
	{
		public AnonymousAbilityCardDivineAssassinDuration(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
			: base(percentValue, abilityChanged)
		{
		}

		public override string ToString()
		{
			return $"CardDivineAssassinDuration +{base.PercentValue:#0}%";
		}
	}

	public static IAbilityCardDivineAssassinDuration Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
	{
		return new AnonymousAbilityCardDivineAssassinDuration(percentValue, abilityChanged);
	}

	public static double GetCardDivineAssassinDuration(this IAbilityOwner abilityOwner)
	{
		double num = 0.0;
		foreach (IAbility ability in abilityOwner.Abilities)
		{
			if (ability is not IAbilityCardDivineAssassinDuration abilityCardDivineAssassinDuration)
			{
				continue;
			}
			num += abilityCardDivineAssassinDuration.PercentValue;
		}
		// Summed percent points become a fraction: abilities at 10, 10 and 5 give 0.25. With no
		// matching ability the loop adds nothing and the result is 0.
		return num / 100.0;
	}
}
