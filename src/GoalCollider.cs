/*
 * Sits in a goal mouth. When the puck enters during Play it plays the goal sound and animation,
 * vibrates if allowed and starts Gamefield's scoring coroutine on this component.
 */
using UnityEngine;

public class GoalCollider : MonoBehaviour 
{

   public PlayerSide playerSide;

   public GoalPanel goalPanel;

   public Animator goalColliderAnimator;

   private void OnTriggerEnter2D(Collider2D collision)
   {
      if (GameplayManager.Instance.hudState == HudState.Play)
      {
         if (collision.CompareTag(GameTags.Puck))
         {
            SoundManager.Instance.PlayGoalSound();

            goalColliderAnimator.SetTrigger("Goal");
            // Vibration is treated as on when the preference has never been saved.
            if(PlayerPrefsX.GetBool(Vars.VIBRO_ON, true))
            {
				Handheld.Vibrate();
            }

			StartCoroutine(Gamefield.Instance.OnScorePlayer(playerSide));
         }
      }
   }

   /// <summary>
   /// Animation event fired at the end of the glow, which hands over to the goal banner.
   /// </summary>
   private void OnAnimationGlowEnd()
   {
      goalPanel.OnGoal();
   }
}
