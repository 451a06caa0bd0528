/*
 * A wallet whose text form is its amount formatted by NumberDigitsController. The formatted text
 * is cached in a lazy property that both constructors set up and tie to the wallet's disposables.
 */
using UniRx;
using ScottGarland;
using UnityEngine;

public class JSDFWallet<TM> : Wallet<TM> where TM : Money
{
    public JSDFWallet() : base() { Initialize(); }
    public JSDFWallet(IReactiveProperty<BigInteger> value) : base(value) { Initialize(); }

    LazyProperty<string> toStringLazy;

    public override string ToString()
    {
        return toStringLazy.Value;
    }

    void Initialize()
    {
        toStringLazy = new LazyProperty<string>(() => NumberDigitsController.GainShowNumbers(Value)).AddTo(Disposables);
    	toStringLazy.SetChanges(this).AddTo(Disposables);
    }
}
