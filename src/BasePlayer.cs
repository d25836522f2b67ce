/*
 * Common base for both paddles: it caches the Rigidbody2D and CircleCollider2D, records the spawn
 * position in Awake and holds the Boundary the paddle is kept within. The touch hooks are empty
 * virtuals that subclasses override.
 */
using UnityEngine;

public class BasePlayer : MonoBehaviour
{
   [HideInInspector]
   public Rigidbody2D rigidbody2D;

   [HideInInspector]
   public Vector3 startPosition;

   [HideInInspector]
   public CircleCollider2D collider;

   public Boundary boundary;

   public virtual void OnTochDown(Vector3 pos) { }

   public virtual void OnTouchMove(Vector3 pos) { }

   public virtual void OnTouchExit() { }

   public void SetBoundary(Boundary _boundary)
   {
      boundary = _boundary;
   }

   public virtual void Awake()
   {
      rigidbody2D = GetComponent<Rigidbody2D>();
      collider = GetComponent<CircleCollider2D>();

      // Captured in Awake, so ResetPosition returns to the point where Gamefield instantiated the
      // paddle. AIPlayer also uses its y as the height it retreats to.
      startPosition = transform.position;
   }

   public void ResetPosition()
   {
      transform.position = startPosition;
   }

   private void OnDrawGizmos()
   {
      // Boundary stays null until Gamefield calls SetBoundary.
      if (boundary != null)
      {
         Gizmos.color = Color.yellow;
         Vector3 size = Vector3.one * .2f;
         Gizmos.DrawWireCube(boundary.up, size);
         Gizmos.DrawWireCube(boundary.down, size);
         Gizmos.DrawWireCube(boundary.left, size);
         Gizmos.DrawWireCube(boundary.right, size);
      }
   }
}
