/*
 * Keeps running per-second damage figures as reactive BigInteger totals, each created on first
 * access. TotalSecondAllDamage includes short-lived amounts, while MemberSecondAllDamage tracks
 * members alone. AddMemberDps swaps a member's old value for its new one. AddAndRemove adds a
 * one-off amount that is taken back when its SkillTimer callback runs.
 */
using System;
using System.Collections.Generic;
using ScottGarland;
using UniRx;

public class CurrentAllDamageService : DisposableBase
{
    private ReactiveProperty<BigInteger> totalSecondAllDamage;
    public ReactiveProperty<BigInteger> TotalSecondAllDamage {
        get { return totalSecondAllDamage ?? (totalSecondAllDamage = new ReactiveProperty<BigInteger>(0)); }
    }

    private ReactiveProperty<BigInteger> memberSecondAllDamage;
    public ReactiveProperty<BigInteger> MemberSecondAllDamage {
        get { return memberSecondAllDamage ?? (memberSecondAllDamage = new ReactiveProperty<BigInteger>(0)); }
    }

    private ReactiveProperty<BigInteger> currentTapDamage;
    public ReactiveProperty<BigInteger> CurrentTapDamage {
        get { return currentTapDamage ?? (currentTapDamage = new ReactiveProperty<BigInteger>(0)); }
    }
	
	/// <summary>
	/// Holds the last damage reported per member id and is created on first use. An entry is what
	/// AddMemberDps subtracts before adding the new value.
	/// </summary>
	private Dictionary<string,BigInteger> memberDps;

	private List<Func<BigInteger>> list = new List<Func<BigInteger>>();

    public void AddAndRemove(Func<BigInteger> dps){
        list.Add(dps);
        // The delegate is read once, and this captured value is what the callback subtracts. The
        // total therefore returns to where it was, even if the delegate would now give another
        // number.
        var dps_ = dps();

        TotalSecondAllDamage.Value += dps_;

        var disposable = new CompositeDisposable();
        var timer =
            new SkillTimer(1.0f,
                     () =>
					 {
					 	TotalSecondAllDamage.Value -= dps_;
                        Remove(dps);
                        disposable.Dispose();
					 });
        timer.AddTo(disposable);
    }
	
	public void Remove(Func<BigInteger> dps){
        list.Remove(dps);
	}
    
    /// <summary>
    /// 各メンバーが現在出しているダメージの合計値を保持しておくDictionary.
	/// 一体分のDPSを受け取って、現在のトータルのDPSに足しこみます
	/// 前のDpsの足し引きを行います
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="dps">Dps.</param>
	public void AddMemberDps(string id, BigInteger dps){
		if(memberDps == null) memberDps = new Dictionary<string,BigInteger>();
		
		if(memberDps.ContainsKey(id)){
			var lastDps = memberDps[id];
			
			// Reporting the same value again leaves the totals untouched. Otherwise, for example
			// 100 then 150 for one id, both totals drop by 100 and rise by 150, a net +50.
			if(lastDps == dps) return;
			
			TotalSecondAllDamage.Value -= lastDps;
			
			MemberSecondAllDamage.Value -= lastDps;
		}
		
		TotalSecondAllDamage.Value += dps;

		MemberSecondAllDamage.Value += dps;

		memberDps[id] = dps;
	}
}
