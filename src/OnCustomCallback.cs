/*
 * Runs a named UnityEvent. CustomCallback lower-cases the requested name and invokes the first
 * entry whose lower-cased name matches.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class MyCallbackItem
{
    public string name;
    public UnityEvent callback;
}

public class OnCustomCallback : MonoBehaviour
{
    public MyCallbackItem[] callbacks;


    public void CustomCallback(string name)
    {
        if (callbacks == null || callbacks.Length == 0)
            return;

        name = name.ToLower();
        foreach(var cb in callbacks)
        {
            if (cb.name.ToLower().Equals(name))
            {
                cb.callback.Invoke();
                // Stopping here means that with duplicate names only the earliest entry fires.
                break;
            }
        }
    }
}
