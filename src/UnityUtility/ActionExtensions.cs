/*
 * SafeInvoke calls a delegate only when it is set, so events without listeners need no null check.
 */
using System;

namespace UnityUtility
{
    public static class ActionExtensions
    {
        public static void SafeInvoke(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        public static void SafeInvoke<T>(this Action<T> action, T arg)
        {
            if (action != null)
            {
                action(arg);
            }
        }
    }
}
