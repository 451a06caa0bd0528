/*
 * Holds the gold, diamond and kakera wallets. Each is a JSDFWallet over a reactive amount bound to
 * the "gold", "diamond" or "kakera" entry of the source dictionary, and each wallet's changes are
 * forwarded to this model.
 */
using System.Collections.Generic;
using UniRx;
using ScottGarland;
using UnityEngine;

/// <summary>
/// 通貨を保持する。
/// </summary>
public class MoneyInventory : ChangeObservableModelBase
{
    /// <summary>
    /// ゴールドの入れ物。
    /// </summary>
    public Wallet<Gold> GoldWallet { get { return goldWallet; } }
    Wallet<Gold> goldWallet;

    /// <summary>
    /// ダイヤの入れ物。
    /// </summary>
    public Wallet<Diamond> DiamondWallet { get { return diamondWallet; } }
    Wallet<Diamond> diamondWallet;

    /// <summary>
    /// カケラの入れ物。
    /// </summary>
    public Wallet<Kakera> KakeraWallet { get { return kakeraWallet; } }
    Wallet<Kakera> kakeraWallet;

    public MoneyInventory(IDictionary<string, object> source)
    {
        goldWallet = CreateWallet<Gold>(source, "gold");
        diamondWallet = CreateWallet<Diamond>(source, "diamond");
        kakeraWallet = CreateWallet<Kakera>(source, "kakera");
    }

    private Wallet<T> CreateWallet<T>(IDictionary<string, object> source, string key) where T : Money
    {
        var value = new ReactiveProperty<BigInteger>();
        // Every currency goes through this path, with a factory that supplies 0 as the lazily
        // built default amount.
        ExplicitTypeSerializer.BindWithDefaultLazy(Constants.Serializer, value, source, key, null, () => new BigInteger(0L));
        var wallet = new JSDFWallet<T>(value);
        this.ObserveChanges(wallet);
        return wallet;
    }
}
