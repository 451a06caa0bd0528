using UnityEngine;

/// <summary>
/// Base of the scene singletons that hand out prefabs by id, loaded from Resources/&lt;folder&gt; and
/// cached.
/// </summary>
public abstract class PrefabContainerBase<T> : MonoBehaviour where T : PrefabContainerBase<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = (T)this;
    }

    protected GameObject Load(string folder, string kind, string id)
    {
        var path = folder + "/" + kind + "/" + id;
        var prefab = PrefabDictionary.Load(path);
        if (prefab == null)
        {
            Debug.LogWarning(typeof(T).Name + ": nothing at " + path);
        }
        return prefab;
    }
}
