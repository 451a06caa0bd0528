/*
 * Exposes a BoolReactiveProperty that callers can both read and set.
 */
using UniRx;

public interface IButtonBoolReactive
{
    BoolReactiveProperty IsReactive { get; }
}
