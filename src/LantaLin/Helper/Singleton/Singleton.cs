/*
 * Gives each subclass a single static instance registered in Awake. A later copy destroys its own
 * component and logs an error. OnDestroy clears the instance only when the registered object goes
 * away, so destroying a duplicate leaves the registered instance in place.
 */
using UnityEngine;

namespace LantaLin.Helper.Singleton
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;
        public static T Instance => instance;
        public static bool IsInitialized => instance != null;


        protected virtual void Awake()
        {
            if (instance != null)
            {
                Destroy(this);
                Debug.LogError("[Singleton] trying to instantiate a second instance of singleton class.");
            }
            else
            {
                instance = (T)this;
            }
        }
        protected void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
