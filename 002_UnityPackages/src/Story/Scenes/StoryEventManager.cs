/*
 * Passes named story events between scenes through one process-wide instance. Observers register
 * with Scribe and receive every action along with its argument. SendMessage either fires at once
 * on the calling thread or, with isDelay, stores the event until ObtainDelayEvents replays that
 * action and then drops all its stored events. Loop runs one callback every frame after an
 * optional frame delay, using a Looper component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Story.Scenes
{
    public class StoryEventManager
    {
        public delegate void OnReceived(string action, object args);
        
        /// <summary>
        /// The runtime initializes this static field once, thread-safely, when the holder is first
        /// used.
        /// </summary>
        private static class Holder
        {
            internal static readonly StoryEventManager Instance = new StoryEventManager();
        }

        public static StoryEventManager GetInstance()
        {
            return Holder.Instance;
        }

        private readonly List<OnReceived> _observers = new List<OnReceived>(3);
        /// <summary>
        /// Events queued with isDelay, kept in arrival order until their action is replayed.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> _delayEvents = new List<KeyValuePair<string, object>>(10);
        /// <summary>
        /// Actions replayed during the current ObtainDelayEvents call; their queued events are
        /// removed afterwards.
        /// </summary>
        private readonly List<string> _processedActions = new List<string>();
        private readonly object _accessLock = new object();
        private GameObject _loopRootObj;
        
        private StoryEventManager()
        {
        }

        /// <summary>
        /// Invokes a snapshot of the observers, so a handler that subscribes or unsubscribes during
        /// dispatch does not disturb the loop. The lock is re-entrant on the same thread, so
        /// handlers may call back into this class.
        /// </summary>
        private void FireEvent(string action, object args)
        {
            lock (_accessLock)
            {
                List<OnReceived> observers = new List<OnReceived>();
                observers.AddRange(_observers);
                foreach (var observer in observers)
                {
                    observer?.Invoke(action, args);
                }
            }
        }

        /// <summary>
        /// Ignores null and any observer already present by delegate equality, so the same method
        /// on the same target is added only once.
        /// </summary>
        public void Scribe(OnReceived observer)
        {
            lock (_accessLock)
            {
                if (observer == null || _observers.Contains(observer))
                {
                    return;
                }
                _observers.Add(observer);
            }
        }

        public void UnScribe(OnReceived observer)
        {
            lock (_accessLock)
            {
                if (observer == null || !_observers.Contains(observer))
                {
                    return;
                }
                _observers.Remove(observer);
            }
        }

        /// <summary>
        /// A delayed event reaches no observer until ObtainDelayEvents is called with its action.
        /// </summary>
        public void SendMessage(string action, object args, bool isDelay = false)
        {
            if (isDelay)
            {
                lock (_accessLock)
                {
                    _delayEvents.Add(new KeyValuePair<string, object>(action, args));
                }
            }
            else
            {
                FireEvent(action, args);
            }
        }

        public void ObtainDelayEvents(params string[] actions)
        {
            if (actions == null || actions.Length == 0)
            {
                return;
            }

            foreach (string action in actions)
            {
                ObtainDelayEvents(action);
            }
        }

        /// <summary>
        /// Fires every queued event of this action in queue order, then removes all of them. For
        /// example, the queue [Alarm, Clothes, Alarm] with action Alarm fires both Alarm events and
        /// leaves [Clothes].
        /// </summary>
        public void ObtainDelayEvents(string action)
        {
            if (string.IsNullOrEmpty(action))
            {
                return;
            }
            
            lock (_accessLock)
            {
                List<KeyValuePair<string, object>> delayEvents = GetDelayEventsByAction(action);
                if (delayEvents == null || delayEvents.Count == 0)
                {
                    return;
                }
                foreach (KeyValuePair<string, object> keyValuePair in delayEvents)
                {
                    FireEvent(keyValuePair.Key, keyValuePair.Value);
                    _processedActions.Add(keyValuePair.Key);
                }
                ClearProcessedEvent();
            }
            
        }
        
        private List<KeyValuePair<string, object>> GetDelayEventsByAction(string action)
        {
            if (string.IsNullOrEmpty(action))
            {
                return null;
            }

            List<KeyValuePair<string, object>> result = new List<KeyValuePair<string, object>>();
            for (int index = 0; index < _delayEvents.Count; index++)
            {
                if (string.Equals(_delayEvents[index].Key, action))
                {
                    result.Add(_delayEvents[index]);
                }
            }

            return result;
        }

        private void RemoveDelayEventsByAction(string action)
        {
            if (string.IsNullOrEmpty(action))
            {
                return;
            }
            
            // Walks backwards so that RemoveAt does not shift items that are still to be checked.
            for (int index = _delayEvents.Count - 1; index >= 0; index--)
            {
                KeyValuePair<string, object> delayEvent = _delayEvents[index];
                if (string.Equals(action, delayEvent.Key))
                {
                    _delayEvents.RemoveAt(index);
                }
            }
        }

        private void ClearProcessedEvent()
        {
            if (_processedActions.Count == 0)
            {
                return;
            }
            
            foreach (string action in _processedActions)
            {
                RemoveDelayEventsByAction(action);
            }
            _processedActions.Clear();
        }

        /// <summary>
        /// Creates the looper object on first use, then stops the current loop before installing
        /// the new action, so only one action runs at a time. For example, delayFrame 2 makes the
        /// action first run on the third Update.
        /// </summary>
        public void Loop(Action action, int delayFrame = 0)
        {
            if (_loopRootObj == null)
            {
                _loopRootObj = new GameObject();
                _loopRootObj.AddComponent<Looper>();
            }

            Looper looper = _loopRootObj.GetComponent<Looper>();
            looper.Stop();
            looper.LoopAction = action;
            looper.DelayFrame = delayFrame;
        }

        public void StopLoop()
        {
            if (_loopRootObj == null)
            {
                return;
            }
            _loopRootObj.GetComponent<Looper>().Stop();
            KLog.Debug("--- stop loop ---");
        }

        public class Looper : MonoBehaviour
        {
            internal Action LoopAction;
            internal int DelayFrame;
            private int _currentFrame;

            internal void Stop()
            {
                LoopAction = null;
                _currentFrame = 0;
                DelayFrame = 0;
            }
            
            /// <summary>
            /// Counts frames until DelayFrame is reached, then invokes LoopAction on every later
            /// frame until Stop clears it.
            /// </summary>
            private void Update()
            {
                if (_currentFrame >= DelayFrame)
                {
                    LoopAction?.Invoke();
                    return;
                }
                _currentFrame++;
                KLog.Debug("--- wait --- " + _currentFrame);
            }
        }
    }
}
