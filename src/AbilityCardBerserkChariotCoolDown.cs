/*
 * Wraps a percent value and a change stream as an ability, and totals every such ability an owner
 * holds. The private class can only be built through Create. The extension method then picks these
 * instances out of the owner's abilities by their interface type.
 */
using System;
using System.Runtime.CompilerServices;
using UniRx;

public static class AbilityCardBerserkChariotCoolDown
{
	private class AnonymousAbilityCardBerserkChariotCoolDown : PercentAbilityBase, IAbilityCardBerserkChariotCoolDown, IPercentAbility, IAbility
	{
		public AnonymousAbilityCardBerserkChariotCoolDown(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
			: base(percentValue, abilityChanged)
		{
		}

		public override string ToString()
		{
			// The "#0" format prints a whole number, so a value of 12.6 shows as "+13%".
			return $"CardBerserkChariotCoolDown +{base.PercentValue:#0}%";
		}
	}

	public static IAbilityCardBerserkChariotCoolDown Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
	{
		return new AnonymousAbilityCardBerserkChariotCoolDown(percentValue, abilityChanged);
	}

	public static double GetCardBerserkChariotCoolDown(this IAbilityOwner abilityOwner)
	{
		double num = 0.0;
		foreach (IAbility ability in abilityOwner.Abilities)
		{
			if (ability is not IAbilityCardBerserkChariotCoolDown abilityCardBerserkChariotCoolDown)
			{
				continue;
			}
			num += abilityCardBerserkChariotCoolDown.PercentValue;
		}
		// Sums percent points and turns them into a fraction: abilities at 10 and 15 give 0.25. An
		// owner with no matching ability gives 0.
		return num / 100.0;
	}
}
