/*
 * Base for objects shown or hidden by toggling their GameObject; subclasses hook startup through
 * OnAwake instead of Awake.
 */
using UnityEngine;

public class HideModelBase : MonoBehaviour
{
    private void Awake()
    {
        OnAwake();
    }

    public virtual void OnAwake()
    {
    }

    public virtual void HideModel(bool hide = true, bool sound = true)
    {
        gameObject.SetActive(!hide);
    }

    public virtual void HideObject(bool hide)
    {
        gameObject.SetActive(!hide);
    }
}
