/*
 * Caches one lazily created value per Singleton object: get returns the cached value, or else
 * creates it under a lock.
 */
using UnityEngine;

namespace Plugins.Platform.Base {
    /// <summary>
    /// Singleton lazily instance
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Singleton<T>
    {
        private readonly object accessLock = new object();
        protected Singleton() {}
        private T _instance;
        protected abstract T create();

        public T get()
        {
            if (_instance != null) {
                return _instance;
            }

            // The second null check inside the lock stops two threads that both missed the first
            // check from each calling create; if create returns null, the next get tries again.
            lock (this.accessLock) {
                if (_instance == null) {
                    _instance = this.create();
                }
            }

            return _instance;
        }
    } // end of Singleton<T>
    
    /// <summary>
    /// Singleton instance implementation
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SingletonImpl<T> : Singleton<T> where T : new () {
        protected override T create () {
            return new T();
        }
    }
    
}
