/*
 * Toggles the animator's Black flag. GoalPanel fades to black when its animation starts and back
 * when it ends.
 */
using UnityEngine;

public class CameraFader : MonoBehaviour 
{
    public Animator animator;

	public void FadeIn() 
    {
        animator.SetBool("Black", true);
    }

    public void FadeOut() 
    {
        animator.SetBool("Black", false);
    }
}
