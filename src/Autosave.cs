using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Sits beside the GameModel and saves the game when the app goes to the background or quits, after
/// noting when the player left (Statistics.ComeBackTime, from which the resume gold is counted).
/// Saving() sends just before such a save.
/// </summary>
public class Autosave : MonoBehaviour
{
    readonly Subject<Unit> saving = new Subject<Unit>();

    public IObservable<Unit> Saving()
    {
        return saving;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
            Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void Save()
    {
        var gameModel = GetComponent<GameModel>();
        if (!gameModel.IsLoaded.Value)
            return;
        gameModel.Statistics.ComeBackTime.Value = DateTime.UtcNow;
        saving.OnNext(Unit.Default);
        gameModel.SaveChanges();
    }
}
