/*
 * Gives the one live component of type T. It is looked up when first asked for (or after the
 * last one was destroyed), and made on a new GameObject when the scene holds none. It does not
 * rely on its own Awake, since subclasses declare their own.
 */
using UnityEngine;

namespace UnityUtility
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T sharedInstance;

        public static T SharedInstance
        {
            get
            {
                // A destroyed instance compares equal to null, so it is looked up again.
                if (sharedInstance == null)
                {
                    sharedInstance = FindObjectOfType<T>();
                    if (sharedInstance == null)
                    {
                        sharedInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return sharedInstance;
            }
        }
    }
}
