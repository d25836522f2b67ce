/*
 * Plays the goal banner. Its animation events fade the camera out at the start, then fade back in
 * and resume play at the end.
 */
using UnityEngine;

public class GoalPanel : MonoBehaviour 
{
    public Animator anim;

    public void OnGoal()
    {
        anim.SetTrigger("Goal");
    }

    private void OnBeginGoalPanelAnimation()
    {
        GameplayManager.Instance.cameraFader.FadeIn();
    }

    private void OnFinishGoalPanelAnimation()
    {
        GameplayManager.Instance.cameraFader.FadeOut();
        // This assignment ends OnScorePlayer's wait. Calling ChangeHudState(Play) instead would
        // restart the match.
        GameplayManager.Instance.hudState = HudState.Play;

        SoundManager.Instance.UpdateSoundStats();
    }
}
