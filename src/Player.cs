/*
 * Touch-driven paddle. A touch down glides the paddle toward the clamped point through a
 * coroutine, a touch move jumps there and cancels any glide, and a touch exit snaps there with
 * zero velocity. FixedUpdate also clamps the transform into its boundary on every physics step.
 */
using System.Collections;
using UnityEngine;

public class Player : BasePlayer 
{
   public void FixedUpdate()
   {
      // Stays unclamped until Gamefield assigns a boundary.
      if (boundary != null)
      {
         transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, boundary.left.x, boundary.right.x),
            Mathf.Clamp(transform.position.y, boundary.down.y, boundary.up.y));
      }
   }

   public override void OnTochDown(Vector3 pos)
   {
      base.OnTochDown(pos);

      if (rigidbody2D != null)
      {
         Vector3 p = new Vector3(
            Mathf.Clamp(pos.x, boundary.left.x, boundary.right.x),
            Mathf.Clamp(pos.y, boundary.down.y, boundary.up.y));

         // Stopping first guarantees only one glide runs at a time.
         StopAllCoroutines();
         StartCoroutine(FixedUpdateMovePos(p, 20));
      }
   }

   private IEnumerator FixedUpdateMovePos(Vector3 pos, float speed)
   {
      // Ends once within 0.2 units of the target, not at exact arrival.
      while (Vector2.Distance(transform.position, pos) > .2f)
      {
         Vector3 direction = (new Vector2(pos.x, pos.y) - rigidbody2D.position).normalized;
         rigidbody2D.MovePosition(transform.position + (direction * speed * Time.fixedDeltaTime));
         // MoveTowards caps the step at speed * fixedDeltaTime, 0.4 units at speed 20 and a 0.02 s
         // step, without overshooting pos.
         rigidbody2D.MovePosition(Vector2.MoveTowards(rigidbody2D.position, pos, speed * Time.fixedDeltaTime));
         yield return new WaitForFixedUpdate();
      }
   }

   public override void OnTouchMove(Vector3 pos)
   {
      base.OnTouchMove(pos);

      if (rigidbody2D != null)
      {
         Vector3 p = new Vector3(
            Mathf.Clamp(pos.x, boundary.left.x, boundary.right.x),
            Mathf.Clamp(pos.y, boundary.down.y, boundary.up.y));
     
         // Cancels a glide still running from the touch down, so it cannot pull the paddle back.
         StopAllCoroutines();

         rigidbody2D.MovePosition(p);  
      }
   }

   /// <summary>
   /// This is an overload, not an override of the parameterless base OnTouchExit. A call through a
   /// BasePlayer reference with no argument reaches the empty base method.
   /// </summary>
   public void OnTouchExit(Vector3 pos) 
   {
      if (rigidbody2D != null)
      {
         StopAllCoroutines();
         Vector3 p = new Vector3(
            Mathf.Clamp(pos.x, boundary.left.x, boundary.right.x),
            Mathf.Clamp(pos.y, boundary.down.y, boundary.up.y));

         // Writes the body's position directly instead of moving it, and zeroes velocity so the
         // paddle stops dead.
         rigidbody2D.position = p;
         rigidbody2D.velocity = Vector2.zero;
      }
   }
}
