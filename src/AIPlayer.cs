/*
 * Drives the computer paddle on the top half by picking a target point from the puck's position on
 * each physics step and easing toward it at a difficulty-dependent speed. Gamefield must call
 * SetPuck right after spawning, because FixedUpdate reads the puck with no null check.
 */
using UnityEngine;

public class AIPlayer : BasePlayer 
{
   private Transform puck;

   /// <summary>
   /// Set to true whenever the puck is in the chase band, so a fresh random x offset is drawn the
   /// next time the puck leaves it.
   /// </summary>
   private bool isFirstTimeOpponentsHalf = false;
   private float offsetXFromTarget;
   private Vector3 targetPos;

   public float MaxMovementSpeed = 10f;

   public override void Awake()
   {
      base.Awake();
      isFirstTimeOpponentsHalf = true;
   }

   public void SetPuck(Transform _puck)
   {
      puck = _puck;
   }

   /// <summary>
   /// Hard gives 7 and Normal gives 5. Easy, or any other value, falls through to 3. At a 0.02 s
   /// step, Hard moves 0.14 units per step.
   /// </summary>
   private float GetMovementSpeed()
   {
      switch (GameplayManager.Instance.difficulty)
      {
         case DifficultyAI.Normal: return 5f;
         case DifficultyAI.Hard: return 7f;
      }

      return 3f;
   }

   private void FixedUpdate()
   {
      if (GameplayManager.Instance.hudState == HudState.Play)
      {
		 // The puck is in the bottom half. Hold the start height and shadow the puck's x, shifted
		 // by the random offset.
		 if(puck.position.y < 0f)
		 {
			if (isFirstTimeOpponentsHalf)
			{
				isFirstTimeOpponentsHalf = false;
				offsetXFromTarget = Random.Range(-1f, 1f);
			}

			targetPos = new Vector3(
				 Mathf.Clamp(puck.position.x + offsetXFromTarget, boundary.left.x, boundary.right.x), startPosition.y
			 );
		 }
		 else if(puck.position.y <= 4.1f)
		 {
			isFirstTimeOpponentsHalf = true;

			targetPos = new Vector3(
				 Mathf.Clamp(puck.position.x, boundary.left.x, boundary.right.x), Mathf.Clamp(puck.position.y, boundary.down.y, boundary.up.y)
			 );
		 }
		 else if(puck.position.y > 4.1f)
		 {
			if (isFirstTimeOpponentsHalf)
			{
				isFirstTimeOpponentsHalf = false;
				offsetXFromTarget = Random.Range(-1f, 1f);
			}

			targetPos = new Vector3(
				 Mathf.Clamp(offsetXFromTarget, boundary.left.x, boundary.right.x), startPosition.y
			 );
		 }

         rigidbody2D.MovePosition(Vector2.MoveTowards(rigidbody2D.position, targetPos, GetMovementSpeed() * Time.fixedDeltaTime));
      }
   }

   void OnDrawGizmos()
   {
      Gizmos.color = Color.blue;
      Gizmos.DrawWireSphere(targetPos, .2f);
   }
}
