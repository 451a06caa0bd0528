/*
 * Builds a ButtonContainer for each id entry and attaches the screen prefab whose name matches. It
 * also tracks which button id is selected. Setting IsCurrentReactiveId records the previous id and
 * then changes the current one. A subscription then flips Reactive on the buttons matching either
 * id, so the old one turns off and the new one turns on. IsReactive tells whether an id is
 * selected, and ButtonSelectChangedAsObservable reports each new selection.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class ButtonContainerBox : DisposableBase
    , IButtonBoolReactive
{
    public ButtonContainer[] buttons;

    GameObject[] screenPrefabs;

    public ButtonContainerBox(ButtonIDInfo[] idinfo)
    {
        screenPrefabs = Resources.LoadAll<GameObject>("Prefabs/Screen/");
        CurrentReactiveId = new StringReactiveProperty(string.Empty);
        IsReactive = new BoolReactiveProperty(false);

        buttons = idinfo.Select(info =>
        {
            ButtonContainer temp = new ButtonContainer(info);

            // Screen prefabs are matched by name; if none matches, Prefab stays null.
            if(temp.Prefab == null) {
                foreach (var s in screenPrefabs)
                {
                    if(s.name != info.Prefab)
                    {
                        continue;
                    }
                    temp.Prefab = s;
                    break;
                }
            }
            return temp;
        }).ToArray();

        CurrentReactiveId.Subscribe(id =>
        {
            // All is used only to walk every match, since the predicate returns true. Example:
            // with A selected, setting B gives priorId A and current B, so A flips off and B on.
            buttons.Where(b => b.Id == id || b.Id == priorId).All(b =>
            {
                b.Reactive = !b.Reactive;
                return true;
            });
        }).AddTo(Disposables);
    }

    public BoolReactiveProperty IsReactive { get; private set; }

    bool TotalReactive
    {
        get { return IsReactive.Value; }
        set 
        {
            IsReactive.Value = value;
        }
    }

    public string IsCurrentReactiveId
    {
        get { return CurrentReactiveId.Value; }
        set
        {
            priorId = CurrentReactiveId.Value;
            // Setting the id that is already current deselects it: the id becomes empty, and no
            // select event is raised.
            if (CurrentReactiveId.Value == value)
            {
                CurrentReactiveId.Value = string.Empty;
                TotalReactive = false;
            }
            else
            {
                CurrentReactiveId.Value = value;
                if (!TotalReactive)
                {
                    TotalReactive = true;
                }
                OnButtonSelectChanged();
            }
        }
    }

    string priorId = string.Empty;

    /// <summary>
    /// 現在表示している画面を閉じるために使われる
    /// </summary>
    public void HideCurrentScreen()
    {
        // Assigning the current id to itself takes the deselect path above.
        IsCurrentReactiveId = IsCurrentReactiveId;
    }

    StringReactiveProperty CurrentReactiveId { get; set; }

    Subject<Unit> buttonSelectChanged;

    void OnButtonSelectChanged()
    {
        // The subject is created lazily, so no event is raised until something has asked for the
        // observable.
        if (buttonSelectChanged != null) buttonSelectChanged.OnNext(Unit.Default);
    }

    public IObservable<Unit> ButtonSelectChangedAsObservable()
    {
        return buttonSelectChanged ?? (buttonSelectChanged = new Subject<Unit>());
    }
}
