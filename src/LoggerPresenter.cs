/*
 * Forwards every entry from UniRx's ObservableLogger to the Unity console while this component
 * exists; the subscription is tied to it by AddTo.
 */
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;

/// <summary>
/// ログを Unityのコンソールに出力する Monobehaviourを 継承したクラスLoggerPresenterを作成します。
/// </summary>
public class LoggerPresenter : MonoBehaviour {
    /// <summary>
    /// 初期化時にログの購読を開始します。
    /// </summary>
    private void Awake() {
        ObservableLogger.Listener.Subscribe(delegate (LogEntry entry)
        {
            // The prefix is the entry's time with two-digit hundredths; for example, 14:05:09 and
            // 237 ms prints (14:05:09.23). The entry's Context is passed so the console can link
            // to that object.
            Debug.Log(string.Format("({0:00}:{1:00}:{2:00}.{3:00}) @{4} : {5}", new object[]
            {
                entry.Timestamp.Hour,
                entry.Timestamp.Minute,
                entry.Timestamp.Second,
                entry.Timestamp.Millisecond / 10,
                entry.LoggerName,
                entry.Message
            }), entry.Context);
        }).AddTo(this);
    }

}
