using System;

using UnityEngine;

public static class CalculatorContainer
{
    /// <summary>
    /// Returns num2 only when it is strictly greater, so ties give num1. Any comparison with NaN is
    /// false, so a NaN in either argument also gives num1.
    /// </summary>
    public static Double DoubleMax(this Double num1, Double num2)
    {
        Double result = num1;

        if (num1 < num2)
        {
            result = num2;
        }

        return result;
    }

    /// <summary>
    /// Computes a member's damage per second at its current level from the base table and the level
    /// multiplier table, then applies the three bonus multipliers.
    /// </summary>
    public static ScottGarland.BigInteger MemberDps(this NervMemberModel memberModel, Double abilitySelfDpsMultiplier, Double abilityAllDamageMultiplier, Double cardAllDamageMultiplier)
    {
        // The member's Number string must hold an integer, because int.Parse throws otherwise.
        // That integer keys the row in the base table.
        int id = int.Parse(memberModel.NervMemberType.Number);
        int level = memberModel.Level.Value;

        var resuilt = (ScottGarland.BigInteger)0;

        //lookup base & convert.
        string[] memberDpsBaseLookup = FormulaServices.LookUpToStringArray("table_memberDpsBaseByHeroID.csv", id);

        // Column 1 of the base row is used at every level; column 2 joins only above level 500.
        double memberDpsBase = Double.Parse(memberDpsBaseLookup[1]);

        //lookup multiplier
        Double memberDpsSelfMultiplier = 0;

        ScottGarland.BigInteger mul = 1;

        // Levels up to 500 read the multiplier row equal to the level.
        if (level <= 500)
        {
            string[] levelMultiplierLookup = FormulaServices.LookUpToStringArray("table_memberDpsMultiplier.csv", level);

            memberDpsSelfMultiplier = Double.Parse(levelMultiplierLookup[1]);
        
            // The factor 1000 is removed again by the division by 100000 below, together with the
            // 100 of the bonus ratio.
            resuilt = mul.Multiply(memberDpsBase * memberDpsSelfMultiplier * 1000);
        }
        else
        {
            // Above level 500, DPS is the row-500 value on the first base column plus the row
            // (level − 500) value on the second base column. So level 501 adds row 1 times
            // memberDpsBaseLookup[2].
            string[] levelMultiplierBaseLookup = FormulaServices.LookUpToStringArray("table_memberDpsMultiplier.csv", 500);
            memberDpsSelfMultiplier = Double.Parse(levelMultiplierBaseLookup[1]);

            string[] levelMultiplierLookup = FormulaServices.LookUpToStringArray("table_memberDpsMultiplier.csv", level - 500);

            var memberDpsBase2 = Double.Parse(memberDpsBaseLookup[2]);
            var memberDpsSelfMultiplier2 = Double.Parse(levelMultiplierLookup[1]);

            resuilt = mul.Multiply(memberDpsBase * memberDpsSelfMultiplier * 1000) +
                      mul.Multiply(memberDpsBase2 * memberDpsSelfMultiplier2 * 1000);
        }

        //ability Dps
        ScottGarland.BigInteger abilitySelfDpsMultiplierRatio = 
            new ScottGarland.BigInteger((Int64)((1d+ abilitySelfDpsMultiplier) * (1d+ abilityAllDamageMultiplier) *(1d+ cardAllDamageMultiplier) *100));
        
            // The Int64 cast truncates the bonus product to whole hundredths, so 1.234 becomes
            // 123. With a self bonus of 0.5 and no others, the ratio is 150. A table product of 20
            // becomes 20000, and 20000 × 150 / 100000 = 30. Multiplying before dividing keeps the
            // integer division from dropping small values early.
            resuilt = resuilt * abilitySelfDpsMultiplierRatio / 100000;
     
        return resuilt;
    }

    /// <summary>
    /// Same calculation as MemberDps but for the level after the current one. Comparing the two
    /// results shows the gain from one level-up.
    /// </summary>
    public static ScottGarland.BigInteger MemberNextDps(this NervMemberModel memberModel, Double abilitySelfDpsMultiplier, Double abilityAllDamageMultiplier, Double cardAllDamageMultiplier)
    {
        int id = int.Parse(memberModel.NervMemberType.Number);
        // A member at level 500 becomes 501 here and switches to the two-part formula.
        int level = memberModel.Level.Value + 1;

        var resuilt = (ScottGarland.BigInteger)0;

        //lookup base & convert.
        string[] memberDpsBaseLookup = FormulaServices.LookUpToStringArray("table_memberDpsBaseByHeroID.csv", id);

        double memberDpsBase = Double.Parse(memberDpsBaseLookup[1]);

        //lookup multiplier
        Double memberDpsSelfMultiplier = 0;

        ScottGarland.BigInteger mul = 1;

        if (level <= 500)
        {
            string[] levelMultiplierLookup = FormulaServices.LookUpToStringArray("table_memberDpsMultiplier.csv", level);

            memberDpsSelfMultiplier = Double.Parse(levelMultiplierLookup[1]);

            resuilt = mul.Multiply(memberDpsBase * memberDpsSelfMultiplier * 1000);
        }
        else
        {
            string[] levelMultiplierBaseLookup = FormulaServices.LookUpToStringArray("table_memberDpsMultiplier.csv", 500);
            memberDpsSelfMultiplier = Double.Parse(levelMultiplierBaseLookup[1]);

            string[] levelMultiplierLookup = FormulaServices.LookUpToStringArray("table_memberDpsMultiplier.csv", level - 500);

            var memberDpsBase2 = Double.Parse(memberDpsBaseLookup[2]);
            var memberDpsSelfMultiplier2 = Double.Parse(levelMultiplierLookup[1]);

            resuilt = mul.Multiply(memberDpsBase * memberDpsSelfMultiplier * 1000) +
                      mul.Multiply(memberDpsBase2 * memberDpsSelfMultiplier2 * 1000);
        }

        //ability Dps
        ScottGarland.BigInteger abilitySelfDpsMultiplierRatio =
            new ScottGarland.BigInteger((Int64)((1d + abilitySelfDpsMultiplier) * (1d + abilityAllDamageMultiplier) * (1d + cardAllDamageMultiplier) * 100));

        resuilt = resuilt * abilitySelfDpsMultiplierRatio / 100000;

        return resuilt;
    }

    /// <summary>
    /// Like DoubleMax, returns num1 on ties.
    /// </summary>
    public static ScottGarland.BigInteger BigIntegerMax(this ScottGarland.BigInteger num1, ScottGarland.BigInteger num2)
    {
        ScottGarland.BigInteger result = num1;

        if (num1 < num2)
        {
            result = num2;
        }

        return result;
    }

    /// <summary>
    /// Sums the per-level cost multipliers for every level from nextLv to toLv inclusive and
    /// applies the sum to basecost once. If nextLv &gt; toLv, the loop does not run and basecost is
    /// multiplied by 0. Example: nextLv 3 and toLv 4 give basecost × (m(3) + m(4)).
    /// </summary>
    public static ScottGarland.BigInteger MemberToLevelCost(this ScottGarland.BigInteger basecost, int nextLv, int toLv)
    {
        Double mulResult = 0;

        for (int i = nextLv; i <= toLv; i++)
        {
            mulResult = mulResult + MemberCostMultiplirByLevelLook(i);
        }

        ScottGarland.BigInteger result = basecost.Multiply(mulResult);

        return result;
    }

    /// <summary>
    /// Levels 1–500 use their own row, and levels 501–1500 reuse rows 1–1000 by subtracting 500.
    /// </summary>
    private static Double MemberCostMultiplirByLevelLook(int toLv)
    {
        int useTableId = 0;
        // Level 501 therefore reads row 1, the same row as level 1.
        if (toLv > 500)
        {
            useTableId = 500;
        }

        // As in the one-level version, any level above 1500 reads row 1000.
        if (toLv > 1500)
        {
            toLv = 1500;
        }

        var result = FormulaServices.LookUpToDouble("table_memberCostMultiplier.csv", toLv - useTableId);

        return result;
    }

    /// <summary>
    /// Cost of reaching the single level toLv, using the same row mapping as
    /// MemberCostMultiplirByLevelLook.
    /// </summary>
    public static ScottGarland.BigInteger MemberToNextOneLevelCost(this ScottGarland.BigInteger basecost, int toLv)
    {
        int useTableId = 0;
        if (toLv > 500)
        {
            useTableId = 500;
        }

        if (toLv > 1500)
        {
            toLv = 1500;
        }

        var multiplierByLevel = FormulaServices.LookUpToDouble("table_memberCostMultiplier.csv", toLv - useTableId);

        var result = basecost.Multiply(multiplierByLevel);

        return result;
    }

    /// <summary>
    /// Sums HeroToNextOneLevelCost over nextLv..toLv by recursion, one call per level, so the call
    /// stack grows with the range. When toLv ≤ nextLv, only the cost for toLv itself is returned,
    /// so a reversed range still costs one level, not zero.
    /// </summary>
    public static ScottGarland.BigInteger HeroToLevelCost(this ScottGarland.BigInteger basecost, int nextLv, int toLv)
    {
        if (toLv > nextLv)
        {
            return (basecost.HeroToNextOneLevelCost(nextLv)
                    + basecost.HeroToLevelCost(nextLv + 1, toLv));
        }
        else
        {
            return basecost.HeroToNextOneLevelCost(toLv);
        }
    }

    public static ScottGarland.BigInteger HeroToNextOneLevelCost(this ScottGarland.BigInteger basecost, int toLv)
    {
        ScottGarland.BigInteger mul = 1;

        // Levels 1–25 come straight from the main hero table and ignore basecost.
        if (toLv <= 25)
        {
            return mul.Multiply(FormulaServices.LookUpToDouble("table_costToLevelMainHero.csv", toLv));
        }

        // Above level 25, the member cost table is read at the level itself, without the 500
        // offset used for members. Levels above 1000 all read row 1000.
        if (toLv > 1000)
        {
            toLv = 1000;
        }

        var multiplierByLevel = FormulaServices.LookUpToDouble("table_memberCostMultiplier.csv", toLv);

        // The multiplier is scaled by 1000 into the BigInteger and the product is divided by 1000
        // afterwards. Example: multiplier 1.5 and basecost 10 give 1500, then 10 × 1500 / 1000 =
        // 15.
        var result = basecost * mul.Multiply(multiplierByLevel * 1000) / 1000;

        return result;
    }

    /// <summary>
    /// Skill level toLv costs cost1 × cost2^(toLv − 1). Example: cost1 10, cost2 2 and toLv 3 give
    /// 10 × 4 = 40. A toLv of 1 or below gives cost1.
    /// </summary>
    public static ScottGarland.BigInteger HeroSkillToNextOneLevelCost(this ScottGarland.BigInteger cost1, ScottGarland.BigInteger cost2,int toLv)
    {
        ScottGarland.BigInteger base2 = cost2.BigIntegerPow(toLv - 1);

        var result = cost1 * base2;

        return result;       
    }

    /// <summary>
    /// Recursive power with one call per unit of p; a p of 0 or less returns 1.
    /// </summary>
    public static ScottGarland.BigInteger BigIntegerPow(this ScottGarland.BigInteger f, int p)
    {
        ScottGarland.BigInteger result = 1;
        if(p >= 1)
        {
            result = f * BigIntegerPow(f, p - 1);
            return result;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Divides by f p times, truncating at each step. For positive values this gives the same
    /// quotient as one division by f^p, e.g. 7 / 2 / 2 = 1 = 7 / 4. A p of 0 or less returns num
    /// unchanged.
    /// </summary>
    public static ScottGarland.BigInteger BigIntegerDivide(this ScottGarland.BigInteger num, int f, int p)
    {
        ScottGarland.BigInteger result = num;

        for(int i = p; i > 0; i--)
        {
            result = result / f;
        }
        return result;
    }

    /// <summary>
    /// Same recursive summation as HeroToLevelCost, over skill levels, with the same one-level
    /// result for a reversed range.
    /// </summary>
    public static ScottGarland.BigInteger HeroSkillToLevelCost(this ScottGarland.BigInteger cost1, ScottGarland.BigInteger cost2, int nextLv, int toLv)
    {
        if(toLv > nextLv)
        {
            return cost1.HeroSkillToNextOneLevelCost(cost2, nextLv) + cost1.HeroSkillToLevelCost(cost2, nextLv + 1, toLv);
        }
        else
        {
            return cost1.HeroSkillToNextOneLevelCost(cost2, toLv);
        }
    }

    /// <summary>
    /// Mana for card level toLv is cost1 × toLv^(whole part of cost2) × (toLv × fractional part of
    /// cost2). Both factors are scaled by 10, and the division by 100 below removes that scaling.
    /// </summary>
    public static ScottGarland.BigInteger CardToNextOneLevelManaCost(this int toLv, Single cost1, Single cost2)
    {
        ScottGarland.BigInteger mul = 1;
        ScottGarland.BigInteger result1 = mul.Multiply(cost1 * 10);

        float fraction = cost2 - (int)cost2;

        ScottGarland.BigInteger result2 = mul.Multiply(FloatPow(toLv, (int)cost2, fraction) * 10);

        // Adding 50 before dividing by 100 rounds half up. Example: cost1 2, cost2 1.5 and toLv 4
        // make FloatPow give 4 × (4 × 0.5) = 8. Taking the scaled values as 20 and 80, the result
        // is (1600 + 50) / 100 = 16.
        ScottGarland.BigInteger result = (result1 * result2 + 50) / 100;

        return result;
    }

    public static ScottGarland.BigInteger MonsterHp(this int stage)
    {
        ScottGarland.BigInteger result = FormulaServices.LookUp("table_mobHPByStage.csv", stage);

        return result;
    }
    
    public static ScottGarland.BigInteger BossHp(this int stage, double cardMultiplier)
    {
        int ratio = BossHpRatio(stage);

        var mobHp = MonsterHp(stage);

        // cardMultiplier is a percentage cut, and (int) truncates it, so 100 − 12.5 becomes 87.
        // Example: ratio 10 and a cut of 20 give mobHp × 10 × 80 / 100, which is 8 × mobHp.
        var result = mobHp * ratio * (int)(100 - cardMultiplier) / 100;

        return result;
    }

    /// <summary>
    /// Boss HP rises through each block of five stages: remainders 1–4 give 2, 4, 6 and 7, and
    /// every multiple of 5 gives 10. A negative stage gives a zero or negative remainder, which
    /// falls to the default of 10.
    /// </summary>
    public static int BossHpRatio(this int stage)
    {
        int mod = stage % 5;

        int ratio = 0;

        switch (mod)
        {
            case 1: ratio = 2; break;
            case 2: ratio = 4; break;
            case 3: ratio = 6; break;
            case 4: ratio = 7; break;
            default: ratio = 10; break;
        }

        return ratio;
    }
    public static ScottGarland.BigInteger NormalTpaDamage(this int level)
    {
        var baseTable = FormulaServices.LookUpToDouble("table_tapDamage.csv", level);
        ScottGarland.BigInteger mul = 1;

        return mul.Multiply(baseTable);
    }

    /// <summary>
    /// Adds a share of all member damage to the base tap damage, then applies the tap and card
    /// bonuses, each truncated to hundredths. Example: memberAllDamage 1000, tapByAlldamage 0.5 and
    /// dmg 10 give 1000 × 50 / 100 + 10 = 510. A memberTapMultiplier of 0.5 then gives 510 × 150 /
    /// 100 = 765.
    /// </summary>
    public static ScottGarland.BigInteger NormalTapDamage(this ScottGarland.BigInteger dmg, ScottGarland.BigInteger memberAllDamage, double tapByAlldamage, double memberTapMultiplier, double cardMultiplier)
    {
        var normalTapDamageFromBase = dmg;

        //hero part
        var normalTapDamageFromHeros = (memberAllDamage * (Int64)(tapByAlldamage * 100) / 100 + normalTapDamageFromBase) * (Int64)((1d + memberTapMultiplier) * (1d + cardMultiplier) *100)/100;

        return normalTapDamageFromHeros;
    }

    /// <summary>
    /// Critical hits deal 10 times normal damage plus criticalDamageMultiplier, and the card bonus
    /// scales that sum. Example: 2 and 0.5 give 12 × 1.5 = 18 times.
    /// </summary>
    public static ScottGarland.BigInteger CriticalTapDamage(this ScottGarland.BigInteger normalDamage, double criticalDamageMultiplier, double cardMultiplier)
    {
        ScottGarland.BigInteger mul = 1;
        var bonusCriticalDamageMultiplier = (10f + criticalDamageMultiplier) * (1f + cardMultiplier);

        var result = normalDamage.Multiply(bonusCriticalDamageMultiplier);

        return result;
    }

    /// <summary>
    /// The three chance terms are added, and the sum is not clamped to any range.
    /// </summary>
    public static Double CriticalChance(this Double normalCriticalChance, Double abilityCriticalChanceAddition, Double cardMultiplier)
    {
        Double result = normalCriticalChance + abilityCriticalChanceAddition + cardMultiplier;

        return result;
    }

    public static ScottGarland.BigInteger MobGold(int stage, Double abilityDroppedGoldMultiplier, Double cardMultiplier)
    {
        ScottGarland.BigInteger mobGold = StageBaseGold(MonsterHp(stage), stage);

        Double mul = (1f + abilityDroppedGoldMultiplier) * (1f + cardMultiplier);

        var result = mobGold.Multiply(mul);

        return result;
    }

    public static ScottGarland.BigInteger BossGold(int stage, Double abilityDroppedGoldMultiplier, Double cardMultiplier)
    {
        ScottGarland.BigInteger mobGold = StageBaseGold( MonsterHp(stage), stage);

        // Boss gold is 6.52 times the mob gold of the same stage, before the same drop bonuses.
        Double bossTaskBonus = 6.52;

        Double mul = bossTaskBonus * (1f + abilityDroppedGoldMultiplier) * (1f + cardMultiplier);

        var result = mobGold.Multiply(mul);

        return result;
    }

    /// <summary>
    /// Gold is a stage-dependent fraction of the given HP, scaled by 100000 into an integer.
    /// </summary>
    public static ScottGarland.BigInteger StageBaseGold(this ScottGarland.BigInteger mobhp, int stage)
    {
        ScottGarland.BigInteger mul = 1;
        ScottGarland.BigInteger temp = mul.Multiply(StagetBaseGoldData(stage) * 100000);
        // Adding 99999 rounds positive results up. Example: stage 100 gives 0.065, scaled to 6500.
        // HP 1000 then gives 65, and HP 10 gives 1 instead of 0.
        ScottGarland.BigInteger result = (mobhp * temp + 99999) / 100000;
        return result;
    }

    private static Double StagetBaseGoldData(this int stage)
    {
        // The fraction starts at 0.02, rises by 0.00045 per stage and stops at stage 150, where it
        // reaches 0.0875.
        Double result = 0.02 + 0.00045 * Mathf.Min(stage, 150);
        return result;
    }

    public static ScottGarland.BigInteger GoldenShower(this ScottGarland.BigInteger mobhp, int stage)
    {
        var result = StageBaseGold(mobhp, stage) * 5000;

        return result;
    }

    /// <summary>
    /// Adds gold earned while away to goldWhenResume. That gold is the capped elapsed time times
    /// stage base gold, divided by the estimated hits needed per enemy.
    /// </summary>
    public static ScottGarland.BigInteger GoldWhenResume(this ScottGarland.BigInteger goldWhenResume,
                                                         ScottGarland.BigInteger stageBaseGold, 
                                                         ScottGarland.BigInteger enemyHp, 
                                                         ScottGarland.BigInteger time,
                                                         ScottGarland.BigInteger allDamage)
    {
        // With zero damage, the division below would be by zero, so the stored gold is returned
        // unchanged.
        if(allDamage == 0)
        {
            return goldWhenResume;
        }

        double attackCount = 0;

        if(allDamage != 0)
        {
            // Hits per enemy are kept to two decimals, then 0.5 is added. Example: enemyHp 1000
            // and allDamage 400 give 100000 / 400 = 250, then 2.5, then 3.0.
            attackCount = ScottGarland.BigInteger.ToInt64(enemyHp * 100 / allDamage) / 100d;
            attackCount += 0.5;
        }
      
        // Negative time counts as none, and time above 259200 is cut to 259200.
        if(time < 0)
        {
            time = 0;
        }

        ScottGarland.BigInteger t = 259200;

        if(t > time)
        {
            t = time;
        }
        
        var result = stageBaseGold * t;

        // Example: stageBaseGold 10, t 60 and attackCount 3 give 600 × 1/3, about 200.
        result = result.Multiply(1f / attackCount);

        result = result + goldWhenResume;
        
        return result; 
    }

    /// <summary>
    /// The value grows with level plus one, so level 0 already gives ratio.
    /// </summary>
    public static Double CardAbilityAllDamageRatio(this int level, float ratio)
    {
        var result = (ratio * (level + 1));
        return result;
    }

    /// <summary>
    /// Unlike CardAbilityAllDamageRatio, level 0 gives 0 here.
    /// </summary>
    public static Double CardRatio(this int level, float cardRatio)
    {
        return (level * cardRatio);
    }

    /// <summary>
    /// Scales the timer by cardMultiplier directly, not by 1 + cardMultiplier.
    /// </summary>
    public static Double BossBattleTimer(this Double timer, Double cardMultiplier)
    {
        return (timer * cardMultiplier);
    }

    /// <summary>
    /// The cost is (n + 1) × 1.35^(n + 1), truncated: 0 cards cost 1, 1 costs 3 and 2 cost 7.
    /// </summary>
    public static int BuyCardToManaCost(this int cardCount)
    {
        var result = (int)((cardCount + 1) * Mathf.Pow(1.35f, (cardCount + 1)));

        return result;
    }

    public static Double ToRebirthGiftMana(this Double manaFromStage, Double manaFromHero, Double manaFromAbility)
    {
        var result = manaFromStage + manaFromHero + manaFromAbility;

        return result;
    }

    /// <summary>
    /// Gives only the ability bonus on stage and hero mana, not the total.
    /// </summary>
    public static Double GiftAbilityMana(this Double manaFromStage, Double manaFromHero, Double abilityPrestigeManaMultiplier)
    {
        var result = (manaFromStage + manaFromHero) * abilityPrestigeManaMultiplier;

        return result;
    }

    public static Double GiftStageMana(this int stage)
    {
        // Uses float division. Stage 92 gives about 1.13, which floors to 0. Stage 93 gives 1.2,
        // whose 0.7x² is 1.008, the first mana point.
        var stageMul = Mathf.Max(stage / 15f - 5f, 0f);

        // FloatPow(x, 1, 0.7) gives x × (x × 0.7), that is 0.7x². Example: stage 150 gives 5, 0.7
        // × 25 = 17.5, floored to 17. Stage 75 and below give 0.
        Double result = Mathf.Floor(stageMul.FloatPow(1, 0.7f));

        return result;
    }

    public static Double GiftTotalLvMana(this int totalLv)
    {
        // Gives two mana per 1000 total levels and keeps fractions: 250 levels give 0.5.
        Double result = (totalLv / 1000d) * 2;

        return result;
    }

    /// <summary>
    /// Raises f to the whole power p. If p2 is nonzero, it then multiplies once more by f × p2
    /// rather than raising f to a fractional power. Example: (3, 2, 0) gives 9 and (3, 2, 0.5)
    /// gives 13.5. A p of 0 or less leaves 1, or f × p2 when p2 is nonzero.
    /// </summary>
    public static float FloatPow(this float f, int p, float p2)
    {
        float result = 1;

        for(int i = 0; i < p; i++)
        {
            result = result * f;
        }

        if(p2 != 0)
        {
            result = result * (f * p2);
        }

        return result;
    }
}
