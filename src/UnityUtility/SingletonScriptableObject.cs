/*
 * Gives the one settings asset of type T: loaded from Resources under the type's name when first
 * asked for, or a new blank instance when no such asset exists.
 */
using UnityEngine;

namespace UnityUtility
{
    public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<T>(typeof(T).Name);
                    if (instance == null)
                    {
                        instance = CreateInstance<T>();
                    }
                }
                return instance;
            }
        }
    }
}
