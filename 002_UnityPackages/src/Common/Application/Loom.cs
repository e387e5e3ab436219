/*
 * Runs actions on Unity's main thread. Any thread can add an action with a due time to a shared
 * list guarded by a lock. The one persistent Loom component's Update advances its own clock, takes
 * out every due action while holding the lock, and invokes them after releasing it. RunAsync goes
 * the other way: it runs work on the thread pool and logs any exception instead of letting it
 * escape.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Common.Application
{
    // 主线程调度：队列中的任务在主线程的Update中执行
    public class Loom : MonoBehaviour
    {
        private static Loom _current;
        /// <summary>
        /// Seconds summed from Time.deltaTime since the Loom started updating. Due times are
        /// measured against this clock, not against wall-clock time.
        /// </summary>
        private static float _time;
        private static readonly List<KeyValuePair<float, Action>> Queue = new List<KeyValuePair<float, Action>>();

        // 须在主线程调用
        public static void Initialize()
        {
            if (_current != null)
            {
                return;
            }

            var go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            _current = go.AddComponent<Loom>();
        }

        public static void QueueOnMainThread(Action action)
        {
            QueueOnMainThread(action, 0f);
        }

        public static void QueueOnMainThread(Action action, float delaySeconds)
        {
            Initialize();
            lock (Queue)
            {
                // Example: with _time at 10.0 and a delay of 2, the due time is 12.0, and the
                // action runs in the first Update in which _time reaches 12.0.
                Queue.Add(new KeyValuePair<float, Action>(_time + delaySeconds, action));
            }
        }

        public static void RunAsync(Action action)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    KLog.Exception(e);
                }
            });
        }

        private void Update()
        {
            _time += Time.deltaTime;
            var actions = new List<Action>();
            lock (Queue)
            {
                for (int i = 0; i < Queue.Count; i++)
                {
                    if (Queue[i].Key <= _time)
                    {
                        actions.Add(Queue[i].Value);
                        // The i-- keeps the index on the element that shifted into the removed
                        // slot, so no entry is skipped.
                        Queue.RemoveAt(i--);
                    }
                }
            }

            // Actions run outside the lock, so an action can queue further actions. One queued
            // with zero delay runs in the next Update.
            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
