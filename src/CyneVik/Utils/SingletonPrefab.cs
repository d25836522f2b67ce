using UnityEngine;

namespace CyneVik.Utils
{
    /// <summary>
    /// A singleton that lives across scene loads. Instance returns the scene's instance, or creates
    /// one on a new GameObject when there is none.
    /// </summary>
    public abstract class SingletonPrefab<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }
}
