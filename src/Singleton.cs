/*
 * Finds the scene's first object of type T on first access and caches it. While none is found,
 * Instance returns null and searches again on the next access.
 */
using UnityEngine;


public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }
}
