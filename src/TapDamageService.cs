/*
 * Computes an ability owner's tap damage in a LazyProperty whose factory combines five inputs
 * through CalculatorContainer.NormalTapDamage. SetChanged is called on it whenever an input may
 * change: a tap-damage ability, a tap-ability update from the game's ability logic, or the
 * members' second all-damage. ToTapDamageProvider layers the skill multiplier on top of this value
 * at each read.
 */
using System;
using UniRx;

public class TapDamageService : DisposableBase
{

	private LazyProperty<global::ScottGarland.BigInteger> tapDamage;
	
	private IAbilityOwner abilityOwner;
	
	public TapDamageService (IAbilityOwner abilityOwner)
	{
		this.abilityOwner = abilityOwner;
		
		// GameModel.Current is read once here, so the service stays tied to the model that was
		// current at construction.
		var gameModel = GameModel.Current;
		tapDamage = new LazyProperty<ScottGarland.BigInteger> (() => {
			var defaultDamage = abilityOwner.GetTapDamage ();
			var secondAllDamage = gameModel.CurrentAllDamageService.MemberSecondAllDamage.Value;
			var byAllDamage = abilityOwner.GetTapDamageByAllDamage ();
			var byMultiplier = abilityOwner.GetTapDamageMultiplier ();
			var byCardAbility = abilityOwner.GetCardTapDamageMultiplier ();
			
			return CalculatorContainer.NormalTapDamage (defaultDamage, secondAllDamage, byAllDamage, byMultiplier, byCardAbility);
		});

		// 何かのアビリティ取得したらキャッシュクリア
		abilityOwner.AbilityChanged<IAbilityTapDamage>().Subscribe(x => tapDamage.SetChanged()).AddTo(Disposables);

		// アビリティが何かしらの理由で更新されたらキャッシュクリア
		gameModel.AbilityLogicService.TapAbilityAsObservableToMerge()
			.Subscribe(x => tapDamage.SetChanged()).AddTo(Disposables);

		// 2nd全ダメージが変わったらキャッシュクリア
		gameModel.CurrentAllDamageService.MemberSecondAllDamage
			.Subscribe(x => tapDamage.SetChanged()).AddTo(Disposables);
		gameModel.CurrentAllDamageService.MemberSecondAllDamage
			.Subscribe(x => tapDamage.SetChanged()).AddTo(Disposables);
	}

	public IReadOnlyReactiveProperty<global::ScottGarland.BigInteger> TapDamage {
		get {
			return tapDamage;
		}
	}
	
	public ITapDamageProvider ToTapDamageProvider ()
	{
		return TapDamageProvider.Create (() => {
			// The skill term is added to the base damage rather than replacing it. The multiplier
			// is fetched again on every call instead of being cached.
			return tapDamage.Value + tapDamage.Value.Multiply(abilityOwner.GetSkillTapDamageMultiplier());
		});
	}
	
}
