/*
 * The last instance to run Awake becomes Current; ActiveChange flips that GameObject's active
 * state.
 */
using UnityEngine;

public class ObjectSetActive : MonoBehaviour {

    public static ObjectSetActive Current { get; private set; }

    void Awake()
    {
        Current = this;
    }

    public void ActiveChange()
    {
        this.gameObject.SetActive(!this.gameObject.activeSelf);
    }

}
