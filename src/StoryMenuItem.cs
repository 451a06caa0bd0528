/*
 * A menu entry that publishes its own label text each time its button is clicked. The click
 * subject is created on the first ClickAsObservable call, so clicks before that are dropped; the
 * button subscription ends with this component.
 */
using ObdeNex.AttributeLoader;
using UniRx;
using UnityEngine.UI;
using UnityEngine;
using System;

public class StoryMenuItem : AttributeLoaderBaseBehaviour
{
    [ChildComponent(false)]
    private Text text;
    [ChildComponent(false)]
    private Button button;

    private Subject<string>  click;

    // Properties
    public Text Text
    {
        get { return text; }
    }

    private void Start()
    {
        button.OnClickAsObservable()
              .Subscribe(_ =>
              {
                  OnClick();
              })
              .AddTo(this);
    }

    private void OnClick()
    {
        if (click != null) click.OnNext(text.text);
    }

    public IObservable<string> ClickAsObservable()
    {
        return click ?? (click = new Subject<string>());
    }
}
