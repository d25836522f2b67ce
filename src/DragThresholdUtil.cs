/*
 * Raises the UI drag threshold by screen dpi over 160, never going below the default threshold.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour
{
    private void Start() {
        var eventSystem = EventSystem.current;
        int defaultThreshold = eventSystem.pixelDragThreshold;
        eventSystem.pixelDragThreshold = Mathf.Max(defaultThreshold, (int)(defaultThreshold * Screen.dpi / 160f));
    }
}
