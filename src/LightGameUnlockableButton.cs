/*
 * Shows one of two button prefabs as a child, chosen by whether the unlockable controller reports
 * the item code as unlocked. The check runs each time the component is enabled. Any earlier child
 * is destroyed first, so only one button exists at a time.
 */
using UnityEngine;
using UnityUtility;

/// <summary>
/// 解放されているかどうかによって、見た目が変化するボタンを制御するコンポーネント。
/// </summary>
public class LightGameUnlockableButton : MonoBehaviour {
    /// <summary>
    /// 解放されていないボタンのPrefab
    /// </summary>
    [SerializeField]
    GameObject lockedButton;

    /// <summary>
    /// 解放されているボタンのPrefab
    /// </summary>
    [SerializeField]
    GameObject unlockedButton;

    [SerializeField]
    string itemCode = "someItem";

    /// <summary>
    /// The child currently shown; it is null when nothing has been created.
    /// </summary>
    GameObject instance;

    void OnEnable() {
        if (LightGameUnlockableItemController.SharedInstance.CheckItemUnlocked(itemCode)) {
            UnlockButton();
        } else {
            LockButton();
        }
    }

    /// <summary>
    /// ボタンをロックされた状態に設定する
    /// </summary>
    public void LockButton() {
        CreateButtonWithPrefab(lockedButton);
    }

    /// <summary>
    /// ボタンが解放された状態に設定する
    /// </summary>
    public void UnlockButton() {
        CreateButtonWithPrefab(unlockedButton);
    }

    void CreateButtonWithPrefab(GameObject prefab) {
        DestroyButtonInstance();
        // The old child is already gone at this point, so a missing prefab leaves the button
        // empty.
        if (prefab == null) {
            return;
        }

        this.instance = InstantiateUtilities.InstantiateInside(prefab, transform);
    }

    void DestroyButtonInstance() {
        if (instance != null) {
            Destroy(instance);
        }
        instance = null;
    }
}
