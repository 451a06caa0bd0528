using UnityEngine;
using UniRx;

/// <summary>
/// Presenterの 基底クラスを作成します。
/// </summary>
public abstract class GameModelPresenterBase : MonoBehaviour {
    /// <summary>
    /// ゲームの状態を表す GameModelです。
    /// </summary>
    public GameModel gameModel;

    /// <summary>
    /// OnLoaded()は 抽象メソッドなので、派生クラス内で
    /// 定義を確定させます。
    /// </summary>
    protected abstract void OnLoaded();

    /// <summary>
    /// Awake()は UnityEngineの Start()が呼ばれる前に呼ばれ
    /// AwakeA => AwakeB => StartA => StartBという処理の優先順位があります。
    /// Monobehaviourを継承したクラスの初期化処理には Awakeを使いましょう。 
    /// GameModelのLoaded値がTrueになったら OnLoaded関数を呼び出します。
    /// </summary>
    protected virtual void Awake() {
        // Subscribing here means that gameModel must already be set before base.Awake runs.
        this.gameModel.IsLoadedTrue().Subscribe(_ => this.OnLoaded()).AddTo(this);
        this.OnAwake();
    }

    /// <summary>
    /// Hook for subclasses, run after the loaded subscription is in place.
    /// </summary>
    protected virtual void OnAwake() { }
}
