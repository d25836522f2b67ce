/*
 * Invokes a serialized UnityEvent each time the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnableCallback : MonoBehaviour
{
    public UnityEvent onEnable;
	
	void OnEnable()
	{
        if (onEnable != null)
            onEnable.Invoke();
	}
}
