/*
 * Makes the attached Button toggle the current ObjectSetActive on each click, and does nothing
 * when none has awakened; the subscription ends with this component.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

public class DebugGuiAddEvent : MonoBehaviour
{

    void Start()
    {
        Button button = GetComponent<Button>();

        button.OnClickAsObservable().Subscribe(_ =>
        {
            if(ObjectSetActive.Current != null)
            {
                ObjectSetActive.Current.ActiveChange();
            }

        }).AddTo(this);
    }

}
