/*
 * For every member in the inventory at construction, sets up subscriptions that keep its damage,
 * next-level cost and next-level gain current as it is bought and levelled. Each bought member's
 * damage is reported to CurrentAllDamageService. Multipliers are read fresh from
 * AbilityLogicService's percentages before each recomputation. GetTotalLevel sums the levels of
 * bought members for RebirthRewardService.
 */
using System;
using System.Linq;
using ScottGarland;
using UniRx;

public class MemberAllDamageService : DisposableBase
{
	private NervMemberInventory nervMemberInventory;
	private AbilityLogicService abilityLogicService;
	private CurrentAllDamageService currentAllDamageService;

	// 引数で渡したものに対して、全体の攻撃力の計算を行う
	public MemberAllDamageService (CurrentAllDamageService currentAllDamageService, AbilityLogicService abilityLogicService, NervMemberInventory nervMemberInventory)
	{	
		this.currentAllDamageService = currentAllDamageService;
		
		this.nervMemberInventory = nervMemberInventory;
		
		this.abilityLogicService = abilityLogicService;

		nervMemberInventory.Items.ForEach (x => {

				double selfDps = x.selfDpsRatio.Value * 0.01;

				// These snapshots feed the not-bought preview below on its first run. The other
				// paths refresh them before computing.
				var allDamageMultiplier = GetMemberAllDamageMultiplier;

				var cardAllDamageMultiplier = GetCardAllDamageMultiplier;

				BigInteger damage = 0;

				// 購入済かどうかフラグ
				var checkBuy = false;

				// Collects every subscription for this member, so reaching max level can end them
				// all at once.
				var disposable = new CompositeDisposable();

				// checkBuy is set in the not-bought branch, which already leaves a level
				// subscription running. A later true emission then takes the purchase path instead
				// of subscribing to the level again.
				x.IsBuyCompleted
					.Subscribe(buy => {
						
						if (buy) {

							// The member was bought when first seen. One level subscription
							// handles every level, and at level 1 LastDamage is left as it is.
							if(!checkBuy){
								
								x.Level
									.Subscribe(lv => {
										
										selfDps = x.selfDpsRatio.Value * 0.01;
										allDamageMultiplier = GetMemberAllDamageMultiplier;
										cardAllDamageMultiplier = GetCardAllDamageMultiplier;
										
										if (lv != 1) {
											
											x.LastDamage = x.Damage;
										}
										
										x.Damage = CalculatorContainer.MemberDps(x, selfDps, allDamageMultiplier, cardAllDamageMultiplier);
										
										damage = x.Damage - x.LastDamage;
										
										currentAllDamageService.AddMemberDps(x.NervMemberType.Id, x.Damage);
										
										// At max level, damage is still reported, but cost and
										// next-level gain keep their last values.
										if(lv >= x.NervMemberType.MaxLevel) return;
										
										// Level 499 prices level 500 from Cost1; level 500 prices
										// level 501 from Cost2.
										if(lv < 500)
										{
											x.Cost = CalculatorContainer.MemberToNextOneLevelCost(x.NervMemberType.Cost1, lv + 1);
										} else {
											x.Cost = CalculatorContainer.MemberToNextOneLevelCost(x.NervMemberType.Cost2, lv + 1);
										}
										
										x.AddDamage = CalculatorContainer.MemberNextDps(x, selfDps, allDamageMultiplier, cardAllDamageMultiplier) - x.Damage;
										
									})
									.AddTo(disposable);
							} else {

								selfDps = x.selfDpsRatio.Value * 0.01;
								allDamageMultiplier = GetMemberAllDamageMultiplier;
								cardAllDamageMultiplier = GetCardAllDamageMultiplier;
								// The member has just been bought. The next level is priced as
								// level 2 from Cost1, and the preview damage computed while
								// unbought is now reported.
								x.Cost = CalculatorContainer.MemberToNextOneLevelCost(x.NervMemberType.Cost1, 2);
								x.AddDamage = CalculatorContainer.MemberNextDps (x, selfDps, allDamageMultiplier, cardAllDamageMultiplier) - x.Damage;
								currentAllDamageService.AddMemberDps(x.NervMemberType.Id, x.Damage);
							}

						} else {

							x.Damage = CalculatorContainer.MemberDps(x, selfDps, allDamageMultiplier, cardAllDamageMultiplier);
							// Before purchase, the gain from buying equals the whole damage,
							// because the member contributes nothing yet. This damage is not
							// reported.
							x.AddDamage = x.Damage;
							checkBuy = true;

							// This subscription outlives the purchase and handles later level-ups.
							// It ignores level 1, so the purchase itself is handled by the bought
							// branch.
							x.Level
									.Subscribe(lv => {
										
										if (lv != 1) {

											selfDps = x.selfDpsRatio.Value * 0.01;
											allDamageMultiplier = GetMemberAllDamageMultiplier;
											cardAllDamageMultiplier = GetCardAllDamageMultiplier;
											
											x.LastDamage = x.Damage;
											
											x.Damage = CalculatorContainer.MemberDps(x, selfDps, allDamageMultiplier, cardAllDamageMultiplier);
											
											damage = x.Damage - x.LastDamage;
											
											currentAllDamageService.AddMemberDps(x.NervMemberType.Id, x.Damage);
											
											if(lv >= x.NervMemberType.MaxLevel) return;
											
											if(lv < 500)
											{
												x.Cost = CalculatorContainer.MemberToNextOneLevelCost(x.NervMemberType.Cost1, lv + 1);
											} else {
												x.Cost = CalculatorContainer.MemberToNextOneLevelCost(x.NervMemberType.Cost2, lv + 1);
											}
											
											x.AddDamage = CalculatorContainer.MemberNextDps(x, selfDps, allDamageMultiplier, cardAllDamageMultiplier) - x.Damage;
											
									}
									})
									.AddTo(disposable);
	
							}	
					})
					.AddTo(disposable);
				// Once MaxLevel turns true, disposing the composite ends every subscription for
				// this member, this one included, so damage is no longer recomputed.
				x.MaxLevel.Subscribe(max => {
						if(max){
								disposable.Dispose();
						}
				})
				.AddTo(disposable);
				// Disposing the service also stops this member's subscriptions.
				disposable.AddTo(Disposables);
		});
	}

	/// <summary>
	/// return total level
	/// </summary>
	/// <returns>The total level.</returns>
	public int GetTotalLevel ()
	{
		int totalLevel = 0;

		// Unbought members don't count, and an empty inventory gives 0.
		int[] levels = nervMemberInventory.Items
			.Where (x => x.IsBuyCompleted.Value == true)
			.Select (x => x.Level.Value)
			.ToArray ();

		levels.ForEach (level => {
			totalLevel += level;
		});

		return totalLevel;
	}
	
	public double GetMemberAllDamageMultiplier {
		get {
			// Percent to fraction: 150 becomes 1.5, read anew on each access.
			return abilityLogicService.memberAbilityAllDamage.Value * 0.01;
		}
	}
	
	public double GetCardAllDamageMultiplier {
		get {
			// Read anew on each access, like the member multiplier above.
			return abilityLogicService.cardAbilityAllDamage.Value * 0.01;
		}
	}
}
