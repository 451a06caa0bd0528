using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Base of the component that keeps the game's state in a JSON file. In Awake it runs OnAwake, reads
/// the file at JsonPath (or its backup, or starts from an empty root) and hands the root to LoadAsync;
/// IsLoaded turns true when that has completed. OnChanged asks for a save, made a second later with
/// whatever else changed meanwhile; SaveChanges saves at once. The file is read and written on the
/// main thread.
/// </summary>
public abstract class SaveGameBase : MonoBehaviour
{
    const float SaveDelay = 1f;

    readonly ReactiveProperty<bool> isLoaded = new ReactiveProperty<bool>(false);
    JsonFile jsonFile;
    bool saveRequested;
    float saveTime;

    public IReadOnlyReactiveProperty<bool> IsLoaded { get { return isLoaded; } }

    protected abstract string JsonPath { get; }

    protected virtual void OnAwake() { }

    protected abstract IObservable<Unit> LoadAsync(IDictionary<string, object> root);

    void Awake()
    {
        OnAwake();
        jsonFile = new JsonFile(JsonPath, () => new Dictionary<string, object>(), Scheduler.Immediate);
        LoadAsync((IDictionary<string, object>)jsonFile.Root).Subscribe(_ => { }, () => isLoaded.Value = true).AddTo(this);
    }

    void LateUpdate()
    {
        if (saveRequested && Time.unscaledTime >= saveTime)
            SaveChanges();
    }

    protected void OnChanged()
    {
        if (saveRequested)
            return;
        saveRequested = true;
        saveTime = Time.unscaledTime + SaveDelay;
    }

    public void SaveChanges()
    {
        saveRequested = false;
        jsonFile.Save();
    }
}
