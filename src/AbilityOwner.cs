/*
 * Builds IAbilityOwner instances from delegates and combines them. Each owner made here calls its
 * delegate again on every read of Abilities, so a merged owner sees the current abilities of its
 * parts rather than a copy. AbilityChanged turns an owner's abilities into one stream that emits
 * the ability itself whenever that ability reports a change.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;

public static class AbilityOwner
{
	
	public static IAbilityOwner Create (Func<IEnumerable<IAbility>> abilities)
	{
		return new AnonymousAbilityOwner (abilities);
	}
	
	public static IAbilityOwner Merge (this IAbilityOwner first, IAbilityOwner second)
	{
		return Create (() => {
			return first.Abilities.Concat (second.Abilities);
		});
	}
	
	public static IAbilityOwner Merge (IEnumerable<IAbilityOwner> owners)
	{
		return Create (() => {
			// The fold starts from an empty sequence, so an empty owners list yields no abilities
			// instead of throwing.
			return owners.Select (x => x.Abilities).Aggregate (Enumerable.Empty<IAbility> (), (x, y) => x.Concat (y));
		});
	}

	public static IObservable<IAbility> AbilityChanged<T> (this IAbilityOwner source)
	{
		// Filtering by T lets callers listen to one kind of ability, and each change notification
		// is mapped back to the ability that raised it.
		return Observable.Merge (source.Abilities.Where (x => x is T).Select (x => x.AbilityChanged ().Select (_ => x)));
	}

	public static IObservable<IAbility> AbilityChanged (this IAbilityOwner source)
	{
		return source.AbilityChanged<IAbility> ();
	}

	private class AnonymousAbilityOwner : IAbilityOwner
	{
		private Func<IEnumerable<IAbility>> abilities;
		
		public AnonymousAbilityOwner (Func<IEnumerable<IAbility>> abilities)
		{
			if (abilities == null) {
				throw new ArgumentNullException ("abilities");
			}
			this.abilities = abilities;
		}
		
		public IEnumerable<IAbility> Abilities {
			get {
				return abilities ();
			}
		}
	}
	
	public static IAbilityOwner ToAbilityOwner (this IAbility ability)
	{
		var abilities = new [] { ability };
		// The one-element array is built once, so every read of Abilities returns that same array.
		return new AnonymousAbilityOwner(() => { return abilities; });
	}
}
