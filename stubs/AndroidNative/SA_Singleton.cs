// Stand-in for Stan's Assets plug-ins: their common SA_Singleton, the one component of type T,
// found in the scene or made on a new GameObject when first asked for. As in Unity, objects are
// found or made only on the thread that runs the frame loop; elsewhere (a finalizer) the last
// instance is given.
using System.Threading;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null && SA_LoopThread.IsCurrent)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null) _instance = new GameObject(typeof(T).FullName).AddComponent<T>();
            }
            return _instance;
        }
    }

    public static T Instance { get { return instance; } }
}

static class SA_LoopThread
{
    static Thread loop = Thread.CurrentThread;

    static SA_LoopThread()
    {
        FrameLoop.Resetting += () => loop = Thread.CurrentThread;
        FrameLoop.Updated += () => loop = Thread.CurrentThread;
    }

    public static bool IsCurrent { get { return loop == Thread.CurrentThread; } }
}
