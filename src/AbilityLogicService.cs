/*
 * Holds the shared ability percentages as reactive values. For each member it recomputes damage,
 * next-level cost and next-level gain whenever the member, card or member's own percentage
 * changes. CardAbilityAllDamage writes into cardAbilityAllDamage. InitMemberAbilityToMemberDamage
 * subscribes only to the members in the inventory when it is called. Per-member damage is pushed
 * into CurrentAllDamageService, which keeps the running total.
 */
using System;
using ScottGarland;
using UniRx;
using UnityEngine;

public class AbilityLogicService : DisposableBase
{
	private CurrentAllDamageService currentAllDamageService;
	private NervMemberInventory nervMemberInventory;
	
	public ReactiveProperty<double> cardAbilityAllDamage = new ReactiveProperty<double> (0f);
	public ReactiveProperty<double> memberAbilityAllDamage = new ReactiveProperty<double> (0f);
	public ReactiveProperty<double> tapAbilityMultiplier = new ReactiveProperty<double> (0f);
	public ReactiveProperty<double> tapAbilityByAllDamage = new ReactiveProperty<double> (0f);
	public ReactiveProperty<double> cardAbilityCriticalChance = new ReactiveProperty<double> (0f);

    public AbilityLogicService(CurrentAllDamageService currentAllDamageService, NervMemberInventory nervMemberInventory)
    {
		this.currentAllDamageService = currentAllDamageService;
		this.nervMemberInventory = nervMemberInventory;
    }
	
	/// <summary>
	/// メンバー個別の攻撃力にメンバーの全体攻撃力UPアビリティを掛け算する
	/// </summary>
	public void InitMemberAbilityToMemberDamage(){

		// メンバーの全体攻撃力UPアビリティが変化した時に動く
		double memberAbility = 0;
		// These locals cache the percentages as fractions, so 150 becomes 1.5. Their subscriptions
		// are made before the merged stream below, so the first recomputation already reads
		// converted values.
		double cardAbility = 0;

		memberAbilityAllDamage
			.Subscribe (v => {
				memberAbility = v * 0.01;
			})
			.AddTo (Disposables);
		
		cardAbilityAllDamage
			.Subscribe (v => {
				cardAbility = v * 0.01;
			})
			.AddTo(Disposables);
		
		// 各メンバーに対して
		nervMemberInventory.Items.ForEach (x => {
			
			double selfDps = 0;

			// メンバーの自己DpsUPアビリティが変化した時に反応
			x.selfDpsRatio
				.Subscribe (selfdpsratio => {
					selfDps = selfdpsratio * 0.01;
				})
				.AddTo (Disposables);
			
			// メンバーの全体攻撃力UPアビリティ、カードアビリティ、自己Dps上昇量 が変化した時に反応
			AllDamageAbilityAsObservableToMerge(x.selfDpsRatio)
				.Subscribe(_ => {
					// The merged stream emits once per source when subscribed and again on every
					// change. Members not yet bought are skipped, so their damage is never
					// reported here.
					if (x.IsBuyCompleted.Value) {

						// 自分のダメージ計算
						x.Damage = CalculatorContainer.MemberDps(x, selfDps, memberAbility, cardAbility);

						// メンバー毎のダメージをCurrenAllDamageServiceにためる
						currentAllDamageService.AddMemberDps(x.NervMemberType.Id, x.Damage);

						var level = x.Level.Value;

						// 最大レベルだったら、次のレベルの情報は計算しない
						if(level >= x.NervMemberType.MaxLevel) return;

						// 500を超えていたらコストが変わる
						if (level < 500) {
							// Level 499 prices level 500 from Cost1. From level 500 on, Cost2 is
							// used.
							x.Cost = CalculatorContainer.MemberToNextOneLevelCost(x.NervMemberType.Cost1, level + 1);
						} else {
							x.Cost = CalculatorContainer.MemberToNextOneLevelCost (x.NervMemberType.Cost2, level + 1);
						}
						
						// 上がりの部分の計算.上げた時のDPSを計算して、差分を入れる（tap時にしか使えなくするため）
						x.AddDamage = CalculatorContainer.MemberNextDps (x, selfDps, memberAbility, cardAbility) - x.Damage;
					}
				})
				.AddTo (Disposables);
		});

	}

	/// <summary>
	/// 攻撃力の変化を統合.カードと衛 (a new card signals its ratio before it is in the inventory, so
	/// the inventory's changes count too)
	/// </summary>
	/// <returns>The as observable to merge.</returns>
	public IObservable<Unit> TapAbilityAsObservableToMerge(){
		return Observable.Merge (tapAbilityMultiplier.AsUnitObservable (), tapAbilityByAllDamage.AsUnitObservable (), GameModel.Current.CardInventory.Changed ());
	}
	
	/// <summary>
	/// DPSの変化を統合.衛とカードと自己倍率（自己倍率をreactiveInfiniteで直接表示している場所で使用.)
	/// TotalSecondAllDamageDamageHelper用
	/// </summary>
	/// <returns>The as observable to merge.</returns>
	public IObservable<Unit> AllDamageAbilityAsObservableToMerge(ReactiveProperty<double> selfDpsRatio){
		 // The sources emit doubles, and AsUnitObservable drops the values, so subscribers re-read
		 // state instead of using the payload.
		 return Observable.Merge (memberAbilityAllDamage, cardAbilityAllDamage, selfDpsRatio).AsUnitObservable();
	}
}
