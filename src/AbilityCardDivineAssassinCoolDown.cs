/*
 * Wraps a percent value and a change stream as an ability, and totals every such ability an owner
 * holds. The private class can only be built through Create. The extension method then picks these
 * instances out of the owner's abilities by their interface type.
 */
using System;
using System.Runtime.CompilerServices;
using UniRx;

public static class AbilityCardDivineAssassinCoolDown
{
	private class AnonymousAbilityCardDivineAssassinCoolDown : PercentAbilityBase, IAbilityCardDivineAssassinCoolDown, IPercentAbility, IAbility
	{
		public AnonymousAbilityCardDivineAssassinCoolDown(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
			: base(percentValue, abilityChanged)
		{
		}

		public override string ToString()
		{
			return $"CardDivineAssassinCoolDown +{base.PercentValue:#0}%";
		}
	}

	public static IAbilityCardDivineAssassinCoolDown Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
	{
		return new AnonymousAbilityCardDivineAssassinCoolDown(percentValue, abilityChanged);
	}

	public static double GetCardDivineAssassinCoolDown(this IAbilityOwner abilityOwner)
	{
		double num = 0.0;
		foreach (IAbility ability in abilityOwner.Abilities)
		{
			if (ability is not IAbilityCardDivineAssassinCoolDown abilityCardDivineAssassinCoolDown)
			{
				continue;
			}
			num += abilityCardDivineAssassinCoolDown.PercentValue;
		}
		// Summed percent points become a fraction: a single ability at 30 gives 0.3. With no
		// matching ability the loop adds nothing and the result is 0.
		return num / 100.0;
	}
}
