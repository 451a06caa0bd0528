/*
 * Resets game progress for a rebirth, as a coroutine wrapped in an observable. RemoveAll runs its
 * refresh steps in a fixed order with one frame between them: skills, heroes and members, the main
 * battle camp, money, statistics, then card type and skill type abilities. Most steps reset a
 * model through ModelReset and then dispose it. After the last step the return time is cleared and
 * changes are saved once, then the coroutine waits three seconds before it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UniRx;
using UnityEngine;

public class RebirthDataRemove : DisposableBase
{
    private GameModel gameModel;

    public RebirthDataRemove(GameModel gameModel)
    {
        this.gameModel = gameModel;
    }

    /// <summary>
    /// Nothing runs until something subscribes, because the iterator is lazy. ToObservable then
    /// drives it as a coroutine, which ends after the final three-second wait.
    /// </summary>
    public IObservable<Unit> RemoveAllAsObservable()
    {
        return RemoveAll().ToObservable();
    }

    private IEnumerator RemoveAll()
    {
        RefreshSkillInventory();
        yield return null;
        RefreshCharactor();
        yield return null;
        RefreshMainbattleCamp();
        yield return null;
        RefreshMoneyInventory();
        yield return null;
        RefreshStatistics();
        yield return null;
        RefreshCardType();
        yield return null;
        RefreshSkillType();

        // This is cleared after every refresh step and before SaveChanges, so the saved state has
        // no return time.
        gameModel.Statistics.ComeBackTime.Value = null;

        gameModel.SaveChanges();

        yield return new WaitForSeconds(3);
    }

    private void RefreshMainbattleCamp()
    {
        var mainBattleCamp = gameModel.MainBattleCamp;
        mainBattleCamp.Progress.ModelReset();
        mainBattleCamp.Dispose();
    }

    private void RefreshMoneyInventory()
    {
        var moneyInventory = gameModel.MoneyInventory;
        // Reducing the wallet by its own current value brings it to zero, e.g. 5000 minus 5000.
        moneyInventory.GoldWallet.Reduce(moneyInventory.GoldWallet.Value);
        moneyInventory.Dispose();
    }

    private void RefreshSkillInventory()
    {
        var skillRefresh = gameModel.SkillsRefresh;
        skillRefresh.SkillsReFreshStart();
        skillRefresh.Dispose();

        var skillInventory = gameModel.SkillInventory;

        // For each skill type, the first inventory item of that type is reset; a type with no item
        // is skipped. The model's own disposables are disposed before the model itself.
        skillInventory.SkillTypeContainer.All.ForEach((x) =>
        {
            var skillModel = skillInventory.Items.FirstOrDefault(model => model.SkillType == x);

            if (skillModel == null) return;

            skillModel.ModelReset();
            skillModel.disposableList.ForEach((d) =>
            {
                d.Dispose();
            });

            skillModel.Dispose();
        });
    }

    /// <summary>
    /// Heroes get the same find, reset and dispose pass, and then members get it too.
    /// </summary>
    private void RefreshCharactor()
    {
        var heroInventory = gameModel.HeroInventory;

        heroInventory.HeroTypeContainer.All.ForEach((x) =>
        {
            var heroModel = heroInventory.Items.FirstOrDefault(model => model.HeroType == x);

            if (heroModel == null) return;
            heroModel.ModelReset();
            heroModel.Dispose();
        });

        var memberInventory = gameModel.NervMemberInventory;

        memberInventory.NervMemberTypeContainer.All.ForEach((x) =>
        {
            var memberModel = memberInventory.Items.FirstOrDefault(model => model.NervMemberType == x);

            if (memberModel == null) return;
            memberModel.ModelReset();
            memberModel.Dispose();
        });
    }

    private void RefreshStatistics()
    {
        var statistics = gameModel.Statistics;
        // The rebirth flag is set and the count goes up by one before the statistics model is
        // disposed.
        statistics.RebirthCheck.Value = true;
        statistics.RebirthCount.Value++;
        statistics.Dispose();
    }

    private void RefreshCardType()
    {
        var cardTypeContainer = gameModel.cardTypeContainer;

        // Both ability types of each card type are disposed, while RefreshSkillType disposes only
        // index 0 of each skill type.
        cardTypeContainer.All.ForEach((x) =>
       {
           x.AbilityTypes[0].Dispose();
           x.AbilityTypes[1].Dispose();
       });
    }

    private void RefreshSkillType()
    {
        var skillTypeContainer = gameModel.skillTypeContainer;
        skillTypeContainer.All.ForEach((x) =>
        {
            x.AbilityTypes[0].Dispose();
        });
    }
}
