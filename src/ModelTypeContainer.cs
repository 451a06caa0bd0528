/*
 * Publishes itself as the static Current instance and keeps the model GameObjects that typed
 * component lookups search; isLoad turns true in Awake.
 */
using UnityEngine;
using System.Linq;
using UniRx;


public class ModelTypeContainer : MonoBehaviour
{
    public static ModelTypeContainer Current { get; private set; }
    public IReactiveProperty<bool> isLoad { get; private set; }

    public GameObject[] modelTypes;

    void Reset()
    {
        // Runs when the component is reset in the editor. GetComponentsInChildren also returns
        // this object's own Transform, so that one is filtered out, leaving its descendants.
        modelTypes = GetComponentsInChildren<Transform>().Select(t => t.gameObject)
            .Where(go => go != this.gameObject).ToArray();
    }


    void Awake()
    {
        Current = this;
        isLoad = new ReactiveProperty<bool>(false);
        isLoad.Value = true;
    }

    public T GetComponentType<T>(T defaultValue) where T : Component
    {
        return MyLibrary.GetCompType.GetType(defaultValue, modelTypes);
    }
}
