/*
 * Instantiates the prefab list under this presenter, finds the dialog and skill event containers
 * among the new objects, initializes the skill container and sets IsLoad. When rebirth starts, it
 * hides the current screen, waits one frame, removes rebirth data and then reloads the Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class EventCameraPresenter : GameModelPresenterBase
{
    public DialogViewContainer dialogViewContainer;
    public SkillEventContainer skillEventContainer;
    public string path;
    public GameObject[] prefabs;
    public IReactiveProperty<bool> IsLoad = new ReactiveProperty<bool>(false);
    public static EventCameraPresenter Current { get; private set; }
    protected override void Awake()
    {
        gameModel = GameModel.Current;
        Current = this;
        base.Awake();
    }
    protected override void OnLoaded()
    {
        Load();

        gameModel.rebirthActive.Subscribe(rebirth =>
        {
            if (rebirth)
            {
                // The coroutine is started by name, so this string must match RebirthRemove.
                StartCoroutine("RebirthRemove");
            }
        })
        .AddTo(this);
    }

    IEnumerator RebirthRemove()
    {
        gameModel.ButtonContainerBox.HideCurrentScreen();
        yield return null;
        // The scene is reloaded on the first value from the removal; Take(1) ignores any later
        // ones.
        gameModel.RebirthDataRemove.RemoveAllAsObservable().Take(1).Subscribe(_ =>
        {
            Application.LoadLevel("Main");
        })
        .AddTo(this);
    }

    private void Load()
    {
        var obj = new List<GameObject>();

        foreach (var prefab in prefabs)
        {
            var go = Instantiate(prefab);
            go.transform.SetParent(transform, false);
            obj.Add(go);
        }
        
        dialogViewContainer = MyLibrary.GetCompType.GetType<DialogViewContainer>(dialogViewContainer, obj);

        skillEventContainer = MyLibrary.GetCompType.GetType<SkillEventContainer>(skillEventContainer, obj);
        skillEventContainer.Init(gameModel);
        IsLoad.Value = true;

        obj.Clear();
    }
    
}
