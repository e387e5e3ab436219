/*
 * Supplies a MonoBehaviour host for coroutines started by plain classes. On first use, Instance
 * creates a GameObject that is kept across scene loads and attaches this component to it. NewObj
 * and Destory wrap UnityEngine.Object instantiation and destruction.
 */
using UnityEngine;

namespace UnityPackages.Business.CmNetwork
{
    public class UiCoroutine : MonoBehaviour
    {
        public static UiCoroutine Instance
        {
            get
            {
                if (_netCoroutine == null)
                {
                    GameObject go = new GameObject("UnityGloabal");
                    DontDestroyOnLoad(go);
                    _netCoroutine = go.AddComponent<UiCoroutine>();
                }       
                return _netCoroutine;
            }
        }

        private static UiCoroutine _netCoroutine;


        public T NewObj<T>(T original) where T : Object
        {
            return Object.Instantiate<T>(original);
        }

        public void Destory<T>(T original) where T : Object
        {
            Object.Destroy(original);
        }
    }
}
