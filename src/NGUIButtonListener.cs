/*
 * Turns NGUI press messages into a single release callback that is skipped while the component is
 * disabled.
 */
using UnityEngine;

public abstract class NGUIButtonListener : MonoBehaviour {
    protected abstract void OnButtonReleased();

    void OnPress(bool isPressed) {
        if (!enabled) {
            return;
        }

        if (!isPressed) {
            OnButtonReleased();
        }
    }
}
