namespace RxTween
{
    /// <summary>Tween の状態です。順に進みます (Idle &lt; Running &lt; Done)。</summary>
    public enum TweenState
    {
        Idle = 0,
        Running,
        Done
    }
}
