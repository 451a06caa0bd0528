using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// A saved collection of models kept in the list source[key]: the entries are read through
/// Constants.Serializer with context, and every add and remove is written back to that list. Adds,
/// removes and changes of any item are changes of the inventory.
/// </summary>
public abstract class CollectionInventoryBase<T> : ChangeObservableModelBase where T : IChangeObservableModel
{
    readonly ReactiveCollection<T> items = new ReactiveCollection<T>();

    protected CollectionInventoryBase(IDictionary<string, object> source, string key, object context)
    {
        Constants.Serializer.Bind(items, source, key, context).AddTo(Disposables);
        AllItemsAsObservable().Subscribe(item => ObserveChanges(item.Changed())).AddTo(Disposables);
        ObserveChanges(items.ObserveAdd());
        ObserveChanges(items.ObserveRemove());
    }

    public IEnumerable<T> Items { get { return items; } }

    public int ItemCount { get { return items.Count; } }

    /// <summary>
    /// Only inventories that allow it may remove items.
    /// </summary>
    protected virtual bool CanRemove { get { return false; } }

    public void Add(T item)
    {
        items.Add(item);
    }

    /// <summary>
    /// False when the item is not in the inventory.
    /// </summary>
    protected bool Remove(T item)
    {
        if (!CanRemove)
            throw new InvalidOperationException(GetType().Name + " does not remove items.");
        return items.Remove(item);
    }

    /// <summary>
    /// Sends the items held now, at once, then each item added later.
    /// </summary>
    public IObservable<T> AllItemsAsObservable()
    {
        return Observable.Create<T>(observer =>
        {
            var added = items.ObserveAdd().Subscribe(e => observer.OnNext(e.Value));
            foreach (var item in items.ToArray())
                observer.OnNext(item);
            return added;
        });
    }
}
