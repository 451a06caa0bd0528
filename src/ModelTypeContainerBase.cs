/*
 * ScriptableObject holding serialized model types and indexing them by Id in OnEnable. Duplicate
 * ids make ToDictionary throw, and a null Items array gives an empty index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class ModelTypeContainerBase<T> : ScriptableObject where T : IModelType {

    [SerializeField] private T[] Items;

    private Dictionary<string, T> dict;

    public IEnumerable<T> All { get { return this.Items; } }

    public T Get(string id) {
        // Throws KeyNotFoundException for an unknown id.
        return this.dict[id];
    }

    private void OnEnable() {
        this.dict = (Items ?? Enumerable.Empty<T>()).ToDictionary<T, string>(x => x.Id);
    }

}
