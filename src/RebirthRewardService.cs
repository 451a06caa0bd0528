/*
 * Computes the mana granted on rebirth from three parts: mana for the main battle's current round,
 * mana for the summed levels of bought members, and an ability bonus built from both with the
 * owner's mana multiplier. Every property recomputes from current state on each read.
 * SetRebirthRewardMana adds the total to ManaCount, which RebirthRewardMana later shows and
 * resets.
 */
using UniRx;
using ScottGarland;
using System;

public class RebirthRewardService : DisposableBase
{
	private IAbilityOwner abilityOwner;
	private MainBattleCamp mainBattleCamp;
	private MemberAllDamageService memberAllDamageService;

	public RebirthRewardService (IAbilityOwner abilityOwner, MainBattleCamp mainBattleCamp, MemberAllDamageService memberAllDamageService)
	{
		this.abilityOwner = abilityOwner;
		this.mainBattleCamp = mainBattleCamp;
		this.memberAllDamageService = memberAllDamageService;
	}

	public int GetRebirthRewardManaCount {
		get {
			double stageMana = GetStageRewardManaCount;
		
			double totalLevelMana = GetTotalLevelRewardManaCount;
		
			double abilityMultiplier = abilityOwner.GetManaMultiplier ();
		
			double giftAbilityMana = CalculatorContainer.GiftAbilityMana (stageMana, totalLevelMana, abilityMultiplier);
		
			// The int cast truncates toward zero, so 12.9 becomes 12.
			return (int)CalculatorContainer.ToRebirthGiftMana (stageMana, totalLevelMana, giftAbilityMana);
		}
	}
	
	public double GetStageRewardManaCount {
		get {
			int round = mainBattleCamp.Progress.Round.Value;
			
			return CalculatorContainer.GiftStageMana (round);
		}
	}
	
	public double GetTotalLevelRewardManaCount {
		get {
			int totalLevel = memberAllDamageService.GetTotalLevel ();
			
			return CalculatorContainer.GiftTotalLvMana (totalLevel);
		}
	}
	
	/// <summary>
	/// This is the same bonus used in the total, exposed on its own.
	/// </summary>
	public double GetAbilityRewardManaCount {
		get {
			double stageMana = GetStageRewardManaCount;
			
			double totalLevelMana = GetTotalLevelRewardManaCount;
			
			double abilityMultiplier = abilityOwner.GetManaMultiplier ();
			
			return CalculatorContainer.GiftAbilityMana (stageMana, totalLevelMana, abilityMultiplier);
		}
	}
	
	public void SetRebirthRewardMana ()
	{
		GameModel.Current.Statistics.ManaCount.Value += GetRebirthRewardManaCount;
	}
}
