/*
 * Runs actions queued from any thread (SDK callbacks come on their own threads) in the next Update
 * on Unity's main thread. Initialize, called on the main thread, makes the hidden dispatcher object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityUtility
{
    public class UnityThread : MonoBehaviour
    {
        static UnityThread instance;
        static readonly List<Action> queue = new List<Action>();

        public static void Initialize()
        {
            if (instance != null)
            {
                return;
            }
            var go = new GameObject("UnityThread");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<UnityThread>();
        }

        public static void ExecuteNextUpdate(Action action)
        {
            lock (queue)
            {
                queue.Add(action);
            }
        }

        void Update()
        {
            Action[] actions;
            lock (queue)
            {
                actions = queue.ToArray();
                queue.Clear();
            }
            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
