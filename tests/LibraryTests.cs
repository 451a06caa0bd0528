using ObdeNex.AttributeLoader;
using RxGui;
using RxTween;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void ATweenMovesItsTransformOverFramesToItsEnd()
    {
        FrameLoop.Reset();
        var transform = new GameObject("coin").transform;
        var tween = transform.TweenableLocalPosition().ToTween(Curve.Create<Vector3>(t => new Vector3(10f * t, 0f, 0f)));
        tween.Duration = 1f;
        var done = false;
        tween.Done().Subscribe(_ => done = true);
        FrameLoop.Run(0.5f);
        Assert.InRange(transform.localPosition.x, 1f, 9f);
        Assert.False(done);
        FrameLoop.Run(1f);
        Assert.Equal(10f, transform.localPosition.x);
        Assert.True(done);
    }

    [Fact]
    public void TheDebugPanelDrawsItsChildrenAndRunsAPressedButton()
    {
        FrameLoop.Reset();
        var go = new GameObject("DebugGui");
        go.SetActive(false);
        var drawer = go.AddComponent<DebugGuiDrawer>();
        drawer.guiHeight = 480;
        drawer.padding = new RectOffset();
        go.SetActive(true);
        var presses = 0;
        GuiDrawable.Label("gold 0").AddGuiTo(drawer);
        GuiDrawable.Button("+100", () => presses++).AddGuiTo(drawer);
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.Contains("label: gold 0", GUI.Drawn);
        Assert.Contains("button: +100", GUI.Drawn);
        GUI.Press("+100");
        FrameLoop.Step();
        Assert.Equal(1, presses);
    }

    class Balloon : AttributeLoaderBaseBehaviour
    {
        [ChildComponent("Text")] public Text text;
        [TagComponent("StoryPlayer")] public Transform player;
    }

    [Fact]
    public void TheLoaderFillsFieldsByChildNameAndByTag()
    {
        FrameLoop.Reset();
        new GameObject("Player") { tag = "StoryPlayer" };
        var go = new GameObject("Balloon");
        go.SetActive(false);
        new GameObject("Frame").transform.SetParent(go.transform);
        var text = new GameObject("Text", typeof(RectTransform)).AddComponent<Text>();
        text.transform.SetParent(go.transform);
        var balloon = go.AddComponent<Balloon>();
        go.SetActive(true);
        Assert.Same(text, balloon.text);
        Assert.Equal("Player", balloon.player.name);
    }
}
