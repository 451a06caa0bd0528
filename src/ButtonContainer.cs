/*
 * Describes one toggleable button: its Id, localized Name, on and off icon names, an optional
 * screen prefab, and two reactive flags for a selected state and a new-item marker. Both flags
 * start false, and the bool properties read and write them.
 */
using UniRx;
using UnityEngine;

public class ButtonContainer : IButtonBoolReactive
    , IGameobjectPrefab, IIdInfo, IIconInfo
{
    public ButtonContainer(ButtonIDInfo info)
    {
        Id = info.Id;
        // Id is assigned first because the name lookup receives this object and so can read Id.
        Name = ButtonContainerLocalization.GetName(this);
        IsReactive = new BoolReactiveProperty(false);
        IsNewItem = new BoolReactiveProperty(false);
        Icon_on = info.Icon_on;
        Icon_off = info.Icon_off;
    }

    public string Icon_off { get; private set; }

    public string Icon_on { get; private set; }

    public BoolReactiveProperty IsReactive { get; private set; }

    public GameObject Prefab { get; set; }

    public BoolReactiveProperty IsNewItem { get; private set; }

    public bool NewItem
    {
        get
        {
            return IsNewItem.Value;
        }
        set
        {
            IsNewItem.Value = value;
        }
    }

    public bool Reactive
    {
        get { return IsReactive.Value; }
        set { IsReactive.Value = value; }
    }

    public string Id { get; private set; }

    public string Name { get; private set; }
}
