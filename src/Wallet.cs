/*
 * Reactive balance of one currency: Value and subscribers read a BigInteger property, Add and
 * Reduce change it, and Spend changes it only when the balance covers the amount. TM ties each
 * wallet to one Money subclass, so the typed overloads accept only that currency.
 */
using System;
using UniRx;
using ScottGarland; // BigInteger

public class Wallet<TM> : DisposableBase, IReadOnlyReactiveProperty<BigInteger> where TM : Money {

    private IReactiveProperty<BigInteger> property;

    public Wallet() {
        // The owned property is added to Disposables so it is disposed with the wallet; a property
        // passed to the other constructor is not added.
        this.property = new ReactiveProperty<BigInteger>(0).AddTo<ReactiveProperty<BigInteger>>(this.Disposables);
    }

    public Wallet(IReactiveProperty<BigInteger> value) {
        if (value == null) {
            throw new ArgumentNullException("value");
        }
        this.property = value;
    }

    public BigInteger Value { get { return this.property.Value; } }

    public void Add(BigInteger value) {
        this.property.Value += value;
    }

    public void Add(TM money) {
        this.Add(money.Value);
    }
    public void Reduce(BigInteger value) {
        // Reduce clamps at zero: reducing 50 from 30 leaves 0.
        if (value >= this.property.Value) {
            this.property.Value = 0;
            return;
        }
        this.property.Value -= value;
    }

    public void Reduce(TM money) {
        this.Reduce(money.Value);
    }

    public bool Spend(BigInteger value, bool dryRun = false) {
        // Spend refuses instead: spending 50 from 30 returns false and leaves 30, while spending
        // exactly the balance succeeds.
        if (value > this.property.Value) {
            return false;
        }
        // With dryRun true only the affordability check runs and the balance is left unchanged.
        if (!dryRun) {
            this.property.Value -= value;
        }
        return true;
    }

    public bool Spend(TM money, bool dryRun = false) {
        return this.Spend(money.Value, dryRun);
    }

    public IDisposable Subscribe(IObserver<BigInteger> observer) {
        return this.property.Subscribe(observer);
    }
}
