/*
 * Base popup. Opening activates the object and fires the show trigger, and closing fires the hide
 * trigger. isOpen turns repeated calls into no-ops.
 */
using UnityEngine;

public class WindowPopup : MonoBehaviour
{
    public Animator animator;
    private bool isOpen;

    public string showTriggerKey = "Show";

    public string closeTriggerKey = "Hide";

    public virtual void OpenWindow()
    {
        if (!isOpen)
        {
            gameObject.SetActive(true);
            animator.SetTrigger(showTriggerKey);
            isOpen = true;
        }
    }

    public virtual void CloseWindow()
    {
        if (isOpen)
        {
            // Closing does not deactivate the object; only the hide trigger is fired.
            animator.SetTrigger(closeTriggerKey);
            isOpen = false;
        }
    }
}
