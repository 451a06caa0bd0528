using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// Base of the saved models. Changed() is hot: it tells only of changes after the subscription,
/// which is why the value a property sends on subscribe in the constructor goes nowhere. After
/// Dispose the model no longer reports changes.
/// </summary>
public abstract class ChangeObservableModelBase : DisposableBase, IChangeObservableModel
{
    readonly Subject<Unit> changed = new Subject<Unit>();

    public IObservable<Unit> Changed()
    {
        return changed;
    }

    /// <summary>
    /// Each value the source sends is a change of this model.
    /// </summary>
    protected void ObserveChanges<T>(IObservable<T> source)
    {
        source.Subscribe(_ => changed.OnNext(Unit.Default)).AddTo(Disposables);
    }

    /// <summary>
    /// A property kept in source[key] through Constants.Serializer (starting at value when the key is
    /// missing), whose changes are changes of this model.
    /// </summary>
    protected IReactiveProperty<T> Bind<T>(IDictionary<string, object> source, string key, T value)
    {
        var property = new ReactiveProperty<T>(value);
        Constants.Serializer.BindWithDefault(property, source, key);
        ObserveChanges(property);
        return property;
    }
}
