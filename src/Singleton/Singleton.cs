using UnityEngine;

namespace Singleton
{
    /// <summary>
    /// The first instance to run Awake wins. Later duplicates destroy their whole GameObject.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;
        /// <summary>
        /// Returns an instance of the current singleton instance.
        /// </summary>
        public static T Instance
        {
            // Null until some instance's Awake has run.
            get { return instance; }
        }

        /// <summary>
        /// Sets this object as the singleton instance.
        /// </summary>
        protected virtual void Awake()
        {
            // Unity's null check also treats a destroyed instance as missing.
            if (!instance)
            {
                instance = (T)this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
