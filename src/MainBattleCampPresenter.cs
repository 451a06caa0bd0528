/*
 * Presenter that takes the current GameModel itself. Once the model has loaded, it subscribes with
 * an empty handler to enemy-killed events from the main battle camp, disposed together with this
 * component.
 */
using UniRx;
using UniRx.Diagnostics;

public class MainBattleCampPresenter : GameModelPresenterBase {

    private static readonly Logger logger = new Logger("MainBattleCampPresenter");

    protected override void Awake() {
        // Must be set before base.Awake, which subscribes to the loaded state of gameModel.
        this.gameModel = GameModel.Current;
        base.Awake();
    }

    /// <summary>
    /// OnLoaded()は 抽象メソッドなので、派生クラス内で
    /// 定義を確定させます。
    /// </summary>
    protected override void OnLoaded() {
        this.gameModel.MainBattleCamp.EnemyKilled().Subscribe(delegate (EnemyKilledEvent e)
        {
        }).AddTo(this);
    }
}
