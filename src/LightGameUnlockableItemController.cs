/*
 * Records item unlocks as PlayerPrefs integers keyed by item code, with a debug-build switch that
 * reports every item as unlocked.
 */
using UnityEngine;
using UnityUtility;

public class LightGameUnlockableItemController : SingletonMonoBehaviour<LightGameUnlockableItemController> {
    [SerializeField]
    bool debugUnlockAll = false;

    public void UnlockItem(string itemCode) {
        PlayerPrefs.SetInt(itemCode, 1);
    }

    public bool CheckItemUnlocked(string itemCode) {
        if (IsDebugUnlockAll()) {
            return true;
        }

        // Only a stored value of exactly 1 counts as unlocked; a missing key counts as locked.
        return PlayerPrefs.HasKey(itemCode) && PlayerPrefs.GetInt(itemCode) == 1;
    }

    bool IsDebugUnlockAll() {
        return Debug.isDebugBuild && debugUnlockAll;
    }
}
